public interface IBlueprint {
}
