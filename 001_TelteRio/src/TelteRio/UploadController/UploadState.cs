/*
 * Lists the states an upload item can be in.
 */
using log4net;
using Elvivio;

namespace TelteRio
{
    public enum UploadState
    {
        InProgress,
        Cancelled,
        Paused,
        Resumed,
        Error
    }
}
