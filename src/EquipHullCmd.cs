/// <summary>
/// Equips a hull as any module: the chassis' one hull slot takes it and the old hull is carried.
/// </summary>
public class EquipHullCmd : EquipModuleCmd {
}
