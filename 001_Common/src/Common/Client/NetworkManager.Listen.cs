using System;
using System.IO;
using Common.Client.Messages;
using Common.Client.Models;

namespace Common.Client {
	public partial class NetworkManager {

		/// <summary>
		/// Reads framed messages until the connection ends. Uploads are reassembled here, every
		/// other message goes to the message processor. A connection lost while listening arms
		/// the reconnect timer.
		/// </summary>
		private void Listen() {
			var stream = Stream;
			try {
				while (isListening && stream != null) {
					byte[] rawMessage = GenericMessage.Read(stream, out int bytesRead, (content, args) => log.Debug(content));
					if (bytesRead < GenericMessage.CommonHeaderLength) {
						throw new IOException("Connection to relay server closed");
					}
					NbBytesDownloaded += bytesRead;

					if (!GenericMessage.TryParse(rawMessage, stream, bytesRead, out GenericMessage message)) {
						log.Error("Cannot parse message of type " + GenericMessage.ParseMessageType(rawMessage));
						continue;
					}

					if (message is UploadMessage uploadMessage) {
						ReceiveUpload(uploadMessage);
					} else if (message is UploadFileMessage uploadFileMessage) {
						ReceiveUploadPart(uploadFileMessage);
					} else if (messageProcessor != null) {
						try {
							messageProcessor.ProcessMessage(message);
						} catch (Exception err) {
							// A processor that cannot take the message (its window is gone) does not lose the connection.
							log.Error("An error occurred while processing message type " + message.Type, err);
						}
					}
				}
			} catch (Exception err) {
				if (isListening && stream == Stream) {
					log.Error("Connection to relay server lost", err);
					tryReconnect = true;
				}
			}
		}

		private void ReceiveUpload(UploadMessage message) {
			if (UploadAction.Cancel.Equals(message.Action) || fileUploadHelper == null) {
				files.TryRemove(message.UploadId, out _);
				return;
			}
			var file = new UploadedFile(info.Role, message.UploadId, message.FileName, message.FileLength, fileUploadHelper.GetDestinationFilePath(message.FileName), message.IsForClipboard);
			files[message.UploadId] = file;
			if (file.IsCompleted) {
				CompleteUpload(file);
			}
		}

		private void ReceiveUploadPart(UploadFileMessage message) {
			if (!files.TryGetValue(message.UploadId, out UploadedFile file)) {
				return;
			}
			file.AppendData(message);
			message.Clear();
			if (file.IsCompleted) {
				CompleteUpload(file);
			}
		}

		private void CompleteUpload(UploadedFile file) {
			files.TryRemove(file.UploadId, out _);
			string text = file.Create(out string errorMessage) ? "> File received: " + file.DestinationFilePath : errorMessage;
			chatMessageDisplayer?.DisplayChatMessage(Lang.Translate("V1", "System"), text, false);
		}
	}
}
