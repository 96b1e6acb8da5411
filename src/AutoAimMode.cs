// PrjCluster_View names AutoAimer's mode enum without its class; this alias lets every file do so.
global using AutoAimMode = AutoAimer.AutoAimMode;
