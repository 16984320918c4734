/*
 * Downloads a recorded clip to a file on a background task. MediaClipCommand gets an authorized
 * clip URL, then Download opens a TCP connection, sends an XEXPORT request and checks the
 * RTSP-style status line. It then loops over chunks, each made of header lines followed by
 * Content-Length bytes of movie data, and writes every chunk to the file at the current or X-Seek
 * position. DownloadTask carries the cancellation source that the read loops poll.
 * DownloadProgress reports the start, changes in percentage, completion or an error, and a
 * cancelled or failed download deletes its file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FenteRix
{
  /// <summary>
  /// Describes one clip download; Task and CancellationToken stay null until StartDownloadMediaClip
  /// assigns them.
  /// </summary>
  public class DownloadTask
  {
    internal DownloadTask(string filePath, int objectId, DateTime startTime, DateTime endTime, string url)
    {
      FilePath = filePath;
      ObjectId = objectId;
      StartTime = startTime;
      EndTime = endTime;
      Url = url;
    }

    public string FilePath { get; private set; }

    public int ObjectId { get; private set; }

    public DateTime StartTime { get; private set; }

    public DateTime EndTime { get; private set; }

    public string Url { get; private set; }

    public Task Task { get; internal set; }

    public CancellationTokenSource CancellationToken { get; internal set; }
  }


  public sealed class DownloadProgressEventArgs
  {
    /// <summary>
    /// Progress is the percentage taken from the X-Progress header. Status defaults to InProgress,
    /// and Exception is set only for Error reports.
    /// </summary>
    internal DownloadProgressEventArgs(DownloadTask task, int progress, DownloadStatus status = DownloadStatus.InProgress,
        Exception exception = null)
    {
      Task = task;
      Progress = progress;
      Status = status;
      Exception = exception;
    }

    public DownloadTask Task { get; private set; }

    public int Progress { get; private set; }

    public DownloadStatus Status { get; private set; }

    public Exception Exception { get; private set; }
  }


  class MediaClipCommand : APICommand
  {
    private MediaClipCommand(NordevanSession Session)
      : base(Session)
    {
    }

    /// <summary>
    /// The URL request runs on the caller's thread, so authorization errors throw here rather than
    /// through the event. The token given to Task.Run only prevents a start if it is cancelled
    /// first.
    /// </summary>
    public DownloadTask StartDownloadMediaClip(string filePath, int objectId, DateTime startTime, DateTime endTime)
    {
      AuthorizationCommand authCmd = AuthorizationCommand.NewAuthorizationCommand(m_session);
      string url = authCmd.GetDownloadClipUrl(objectId.ToString(), startTime, endTime);
      var downloadTask = new DownloadTask(filePath, objectId, startTime, endTime, url);
      downloadTask.CancellationToken = new CancellationTokenSource();
      downloadTask.Task = Task.Run(() => Download(downloadTask), downloadTask.CancellationToken.Token);

      return downloadTask;
    }


    private void Download(DownloadTask task)
    {
      // File.Create makes or truncates the target file, which stays open for the whole transfer.
      using (FileStream fileStream = File.Create(task.FilePath))
      {
        try
        {
          this.DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(task, 0));

          Uri uri = new Uri(task.Url);
          // With DualMode, this IPv6 socket can reach IPv4 hosts too; the stream below does not
          // own it, so the socket is closed separately.
          var sock = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetworkV6, 
            System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
          sock.DualMode = true;
          using (System.Net.Sockets.Socket socket = sock)
          {
            socket.Connect(uri.Host, uri.Port);
            using (System.Net.Sockets.NetworkStream ns = new System.Net.Sockets.NetworkStream(socket, false))
            {
              // The request line carries the full clip URL, including its authorizationid, then
              // one CSeq header and a blank line.
              byte[] data = Encoding.ASCII.GetBytes(String.Format("XEXPORT {0} RTSP/1.0\r\nCSeq: 1\r\n\r\n", task.Url));
              ns.Write(data, 0, data.Length);

              Encoding utf8 = System.Text.Encoding.UTF8;
              // One 1 MiB buffer holds both header bytes and chunk data, and bytesRead counts the
              // valid bytes at its start.
              byte[] buffer = new byte[0x100000];
              int bytesRead = 0;
              string firstLine = null;
              bool headerSigned = false;

              #region Process the response headers
              // Reads reply header lines up to the first blank one, keeping the first as the
              // status line. If a cancel stops the loop before any line arrives, the
              // empty-response check throws.
              while (true)
              {
                if (task.CancellationToken.IsCancellationRequested)
                  break;
                
                string line = ReadLine(ns, buffer, utf8, ref bytesRead);

                if (firstLine == null)
                  firstLine = line;

                if (string.IsNullOrWhiteSpace(line))
                  break;

                // Any header line containing X-Signed: yes turns on the signature check at the end
                // of the clip.
                if (line.Contains("X-Signed: yes"))
                  headerSigned = true;
              }

              if (string.IsNullOrWhiteSpace(firstLine))
                throw new NordevanApiException("Empty response.");

              if (!firstLine.Contains("RTSP/1.0 200"))
              {
                // RTSP/1.0 404 Not Found yields Not Found; a status line with no reason text
                // reports Unknown error.
                var matches = System.Text.RegularExpressions.Regex.Matches(firstLine, @"RTSP/1.0 \d+ (.*)");
                string error = "Unknown error";
                if (matches.Count > 0 && matches[0].Groups.Count >= 2)
                {
                  string matchError = matches[0].Groups[1].Value.Trim();
                  if (!string.IsNullOrWhiteSpace(matchError))
                    error = matchError;
                }

                throw new NordevanApiException("Error downloading media clip: " + error);
              }
              #endregion


              #region Process the response body
              // contentType and progress carry over between chunks. contentLength returns to -1
              // after each chunk, and seek returns to 0 once it has been applied.
              string contentType = null;
              int contentLength = -1;
              int lastProgress = 0;
              int progress = 0;
              long seek = 0;

              // Note that MOV can't play while being downloaded, so no point in having a buffer + temp file.
              // The data is saved immediately.
              
              while (true)
              {
                if (task.CancellationToken.IsCancellationRequested)
                  break;
                
                string line = ReadLine(ns, buffer, utf8, ref bytesRead);
                var matches = System.Text.RegularExpressions.Regex.Matches(line, @"^Content-Type: (.+)");
                if (matches.Count > 0 && matches[0].Groups.Count >= 2)
                  contentType = matches[0].Groups[1].Value;

                matches = System.Text.RegularExpressions.Regex.Matches(line, @"^Content-Length: (.+)");
                // TryParse writes its out argument even on failure, so an unparsable length sets
                // contentLength to 0.
                if (matches.Count > 0 && matches[0].Groups.Count >= 2)
                  int.TryParse(matches[0].Groups[1].Value, out contentLength);

                matches = System.Text.RegularExpressions.Regex.Matches(line, @"^X-Progress: (.+)%");
                // X-Progress: 42% captures 42.
                if (matches.Count > 0 && matches[0].Groups.Count >= 2)
                  int.TryParse(matches[0].Groups[1].Value, out progress);

                matches = System.Text.RegularExpressions.Regex.Matches(line, @"^X-Seek: (.+)");
                if (matches.Count > 0 && matches[0].Groups.Count >= 2)
                  long.TryParse(matches[0].Groups[1].Value, out seek);

                if (string.IsNullOrWhiteSpace(line))
                {
                  // A blank line ends a chunk's headers only after a Content-Length has been seen;
                  // before that, it is skipped.
                  if (contentLength < 0)
                    continue;

                  // End of clip
                  if (contentLength == 0 && progress == 100)
                  {
                    // A zero-length chunk at 100 percent ends the transfer. If the reply header
                    // was signed, bytes 4 to 7 of the buffer must match fixed values, or the
                    // download fails.
                    if (!headerSigned || (buffer[4] == 100 && buffer[5] == 115 && buffer[6] == 105 && buffer[7] == 103))
                      break;

                    throw new NordevanApiException("Digital signature is missing in the movie. Please contact your system administrator.");
                  }

                  // Verify movie content
                  if (contentType?.ToLower() != "video/quicktime")
                    throw new NordevanApiException($"Invalid content type: {contentType}.");

                  // A chunk must fit in the buffer because it is written in one piece from offset
                  // 0.
                  if (contentLength > buffer.Length)
                    throw new NordevanApiException($"Invalid content length: {contentLength}.");

                  // Fill the buffer
                  while (bytesRead < contentLength)
                  {
                    if (task.CancellationToken.IsCancellationRequested)
                      break;
                    
                    // Bytes already pulled in while reading header lines count toward the chunk,
                    // so only the remainder is read.
                    int rdBytes = ns.Read(buffer, bytesRead, contentLength - bytesRead);
                    if (rdBytes <= 0)
                      throw new NordevanApiException("Read data from network failed.");

                    bytesRead += rdBytes;
                  }

                  // Update progress
                  if (lastProgress != progress)
                  {
                    this.DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(task, progress));
                    lastProgress = progress;
                  }

                  // A nonzero X-Seek moves the file to that absolute offset before this chunk;
                  // later chunks continue from there.
                  if (seek != 0)
                  {
                    fileStream.Seek(seek, SeekOrigin.Begin);
                    seek = 0;
                  }

                  // Save data to file
                  fileStream.Write(buffer, 0, contentLength);

                  // Prepare for next chunk
                  if (bytesRead > contentLength)
                    Array.Copy(buffer, contentLength, buffer, 0, bytesRead - contentLength);

                  // Extra bytes belong to the next header. With bytesRead 1500 and contentLength
                  // 1000, 500 bytes move to the front and bytesRead becomes 500.
                  bytesRead -= contentLength;
                  contentLength = -1;
                }
              }
              #endregion

              ns.Close();
            }

            socket.Close();
          }

          fileStream.Close();

          // Done is reported only without a cancel request; a cancelled download is deleted
          // without a final event.
          if (!task.CancellationToken.IsCancellationRequested)
            this.DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(task, 100, DownloadStatus.Done));
          else
            DeleteFile(task.FilePath);
        }
        catch (Exception ex)
        {
          // Any failure, including a rejected status or signature, deletes the file and reports
          // Error with progress 0.
          fileStream.Close();
          DeleteFile(task.FilePath);
          this.DownloadProgress?.Invoke(this, new DownloadProgressEventArgs(task, 0, DownloadStatus.Error, ex));
        }
        finally
        {
          // The token source is disposed when Download ends, whatever the outcome.
          task.CancellationToken.Dispose();
        }
      }
    }


    private static void DeleteFile(string fileName)
    {
      if (File.Exists(fileName))
      {
        try
        {
          File.Delete(fileName);
        }
        catch
        {
        }
      }
    }


    /// <summary>
    /// Stops one byte short of length, so a terminator is accepted only when the next byte is
    /// present to show whether it forms a CR LF or LF CR pair. readLength counts the text plus one
    /// or two terminator bytes: O K CR LF x gives OK with readLength 4. The method returns null
    /// when no full line is found.
    /// </summary>
    private static string ReadLine(byte[] data, int startIndex, int length, Encoding encoding, out int readLength)
    {
      readLength = 0;

      for (int i = startIndex; i < length - 1; i++)
      {
        if (data[i] == 13 || data[i] == 10)
        {
          readLength = i - startIndex + ((data[i] == 13 && data[i + 1] == 10 || data[i] == 10 && data[i + 1] == 13) ? 2 : 1);
          return encoding.GetString(data, startIndex, i - startIndex);
        }
      }

      return null;
    }


    /// <summary>
    /// Loops until a line is found, either appending up to 256 bytes from the stream or shifting
    /// the rest of the buffer forward. A closed stream, or a full buffer with no line end, throws.
    /// </summary>
    private static string ReadLine(Stream stream, byte[] data, Encoding encoding, ref int bytesRead)
    {
      string line = null;

      do
      {
        line = ReadLine(data, 0, bytesRead, encoding, out int readLength);
        if (line == null)
        {
          int rdBytes = stream.Read(data, bytesRead, Math.Min(0x100, data.Length - bytesRead));
          if (rdBytes <= 0)
            throw new NordevanApiException("Read data from network failed.");

          bytesRead += rdBytes;
        }
        else
        {
          // Move data in the buffer
          Array.Copy(data, readLength, data, 0, bytesRead - readLength);
          bytesRead -= readLength;
        }
      } while (line == null);

      return line;
    }


    public static MediaClipCommand NewMediaClipCommand(NordevanSession Session)
    {
      return new MediaClipCommand(Session);
    }


    /// <summary>
    /// Raised on the download's thread-pool task, not on the caller's thread.
    /// </summary>
    public event EventHandler<DownloadProgressEventArgs> DownloadProgress;
  }
}
