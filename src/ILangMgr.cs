public interface ILangMgr {
}
