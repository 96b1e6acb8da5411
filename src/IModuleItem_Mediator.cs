public interface IModuleItem_Mediator {
}
