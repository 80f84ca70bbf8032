/*
 * Plain holder for two settable strings: fileId and pathToChunk.
 */
namespace TelteRio
{
    public class ChunkInfo
    {
        public string fileId { get; set; }
        public string pathToChunk { get; set; }
    }
}
