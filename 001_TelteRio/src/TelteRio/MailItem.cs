/*
 * Immutable value that stores four strings given to its constructor and exposes each through a
 * read-only getter. CountFiles is kept as a string, so callers must parse it themselves. A default
 * MailItem has all four values null.
 */
using System;

namespace TelteRio
{
    public struct MailItem
    {
		private readonly String _sentFileId;
		private readonly String _conversationIndex;
		private readonly String _folderEntryId;
		private readonly String _countFiles;

		public String SentFileId
		{
			get
			{
				return _sentFileId;
			}
		}

		public String ConversationIndex
		{
			get
			{
				return _conversationIndex;
			}
		}

		public String FolderEntryId
		{
			get
			{
				return _folderEntryId;
			}
		}

		public String CountFiles
		{
			get
			{
				return _countFiles;
			}
		}

		/// <summary>
		/// Stores each argument as given, null included, with no checks.
		/// </summary>
		public MailItem(String sentFileId, String conversationIndex, String folderEntryId, String countFiles)
		{
			_sentFileId = sentFileId;
			_conversationIndex = conversationIndex;
			_folderEntryId = folderEntryId;
			_countFiles = countFiles;
		}
    }
}
