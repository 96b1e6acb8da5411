public interface IPerkMgr {
}
