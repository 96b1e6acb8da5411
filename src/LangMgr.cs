public class LangMgr : ILangMgr {
}
