/*
 * Holds one upload's display and progress data; UploadControllerClass reads Size, FileCount,
 * UploadId and prior UploadedInBytes, and writes Percent.
 */
using log4net;
using Elvivio;

namespace TelteRio
{
    public class UploadItem
    {
		
        public string Date { get; set; }
        public string To  { get; set; }
        public string Subject { get; set; }
        public long Size { get; set; }
        public string SizeToDisplay { get; set; }
        public int FileCount { get; set; }
		public long UploadedInBytes { get; set; }
		public int Percent { get; set; }
        public string UploadId { get; set; }
        public UploadState State { get; set; }
	}
}
