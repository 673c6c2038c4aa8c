/*
 * Holds flattening options in one lazily created shared instance. ChunkingAmount, 3000 by default,
 * sets the chunk size for ChunkedFastFlatten; 0 means one chunk and a negative value means no
 * flattening.
 */
namespace Infragistics
{
    [System.Runtime.CompilerServices.DontHide, System.Runtime.CompilerServices.DontObfuscate]
    public class FlattenerSettings
    {
        private static FlattenerSettings _instance;
        private FlattenerSettings()
        {
            ChunkingAmount = 3000;
        }

        public static FlattenerSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FlattenerSettings();
                }
                return _instance;
            }
        }
        public int ChunkingAmount { get; set; }
    }
}
