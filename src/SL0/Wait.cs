using UnityEngine;

namespace SL0 {
    /// <summary>
    /// Shared yield instructions, so coroutines need not make one each time.
    /// </summary>
    public static class Wait {
        public static readonly WaitForEndOfFrame eof = new WaitForEndOfFrame();
    }
}
