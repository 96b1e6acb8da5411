namespace TextSystems {
}
