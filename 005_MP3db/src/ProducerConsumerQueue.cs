/*
 * Defines the event-argument types for player, track and playlist events, and a queue that plays
 * tracks one at a time on its own background thread. Producers call EnqueueTask from any thread.
 * It adds the entry under a lock and signals an AutoResetEvent. The worker loop takes entries
 * under the same lock, then calls Player.playTrack outside it, and waits on the event whenever the
 * queue is empty. A null entry stops the worker, and Dispose sends one before it aborts the thread
 * and closes the wait handle.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CustomFunctions;

namespace MP3db
{
    // Player Event Args
    // used in Playing, Stopped, Skipped, Rating, RatingViaHotkey events
    public class TrackEventArgs : EventArgs
    {
        public TrackEventArgs()
        {
            Path = "";
            RatingBase10 = null;
            SongLength = null;
            SongPosition = null;
        }
        public TrackEventArgs(string path)
        {
            Path = path;
            RatingBase10 = null;
            SongLength = null;
            SongPosition = null;
        }
        public TrackEventArgs(string path, int? ratingBase10)
        {
            Path = path;
            RatingBase10 = ratingBase10;
            SongLength = null;
            SongPosition = null;
        }
        public TrackEventArgs(string path, int? ratingBase10, int? songLength, int? songPosition)
        {
            Path = path;
            RatingBase10 = ratingBase10;
            SongLength = songLength;
            SongPosition = songPosition;
        }
        public string Path;
        public int? RatingBase10;
        public int? SongLength;
        public int? SongPosition;
        /// <summary>
        /// No constructor sets this, so it stays null unless a caller assigns it.
        /// </summary>
        public string playstatus;
    }

    public class TrackstatEventArgs : EventArgs
    {
        public String path;
        public Int32? RatingBase10;
    }
    public class PlaylistTrackEventArgs : EventArgs
    {
        public Track Track;
        public String Status;
        public int Position;     // -1 for 'Unknown'

        public PlaylistTrackEventArgs(Track t, string status, int position = -1)
        {
            Track = t;
            Status = status;
            Position = position;
        }
    }
    public class PlaylistEventArgs : EventArgs
    {
        public List<string> tracks;
        public PlaylistEventArgs(List<string> t)
        {
            tracks = t;
        }
    }

    // used by 'Status' events
    public class PlayerEventArgs : EventArgs
    {
        public Exception Exception;
        /// <summary>
        /// The exception constructors leave this true unless the caller passes false.
        /// </summary>
        public bool Disconnect = true;
        public string Status = "";
        public PlayerEventArgs(Exception e)
        {
            this.Exception = e;
        }
        public PlayerEventArgs(Exception e, bool disconnect)
        {
            this.Exception = e;
            this.Disconnect = disconnect;
        }

        /// <summary>
        /// For a plain status message the Exception is a real object with an empty message, so
        /// handlers that read Exception.Message get "" instead of a null reference.
        /// </summary>
        public PlayerEventArgs(string status)
        {
            this.Status = status;
            Disconnect = false;
            this.Exception = new Exception("");
        }
    }

    /// <summary>
    /// A default QueueEntry has a null Track, which the worker skips without calling the player.
    /// </summary>
    public struct QueueEntry
    {
        public Track Track;
        public bool Enqueue;
        public int Position;
        public QueueEntry(Track _track, bool _enqueue)
        {
            Track = _track;
            Enqueue = _enqueue;
            // Enqueued tracks default to position Player.EndOfPlaylist and played tracks to 0.
            Position = _enqueue ? Player.EndOfPlaylist : 0;
        }
        public QueueEntry(Track _track, bool _enqueue, int _position)
        {
            Track = _track;
            Enqueue = _enqueue;
            Position = _position;
        }
    }

    // ProducerConsumerQueue
    // Handle processing that is time-consuming or required to be sequential
    // The caller asynchronously queues Track and Enqueue values
    public class ProducerConsumerQueue : IDisposable
    {
        private Thread worker;
        private EventWaitHandle wh = new AutoResetEvent(false);
        private Object locker = new Object();
        /// <summary>
        /// The element type is nullable so that a null entry can act as the stop signal for the
        /// worker.
        /// </summary>
        Queue<QueueEntry?> tasks = new Queue<QueueEntry?>();

        private Player player;

        public ProducerConsumerQueue(Player p)
        {
            player = p;
            LogDebug.WriteLine("Q: Start");
            worker = new Thread(new ThreadStart(Work));
            worker.Start();
        }
        public bool IsIdle()
        {
            // True only means no entries are waiting. An entry the worker has already taken may
            // still be inside playTrack.
            return (tasks.Count == 0);
        }
        public void EnqueueTask(QueueEntry? task)
        {
            try
            {
                if (task != null)
                {
                    QueueEntry t = (QueueEntry)task;
                    if (t.Track != null) { LogDebug.WriteLine("Q: Add " + t.Track.Name); }
                }

                lock (locker)
                {
                    tasks.Enqueue(task);
                }
                // An AutoResetEvent stays signalled until a wait consumes it. So an entry added
                // after the worker found the queue empty, but before it called WaitOne, still
                // wakes it.
                wh.Set();
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("Exception in EnqueueTask: {0}", e.Message);
            }
        }
        public void Dispose()
        {
            LogDebug.WriteLine("Q: Dispose, enqueue null");
            // The worker breaks out when it reaches this null. Abort follows right away without
            // waiting, so entries ahead of the null may never be played.
            EnqueueTask(null);      // Signal the consumer to exit.
            worker.Abort();
            LogDebug.WriteLine("Q: Joined (finished)");
            
            wh.Close();
        }
        public void Clear()
        {
            try
            {
                LogDebug.WriteLine("Q: Clear");
                lock (locker)
                {
                    tasks.Clear();
                }
                // The signal wakes a waiting worker, which finds the queue empty and goes back to
                // waiting.
                wh.Set();
            }
            catch (Exception e)
            {
                 LogDebug.WriteLine("Exception in Clear: {0}", e.Message);
            }
       }

        private void Work()
        {
            LogDebug.WriteLine("Q: PRODUCER CONSUMER QUEUE -- WORKER THREAD");
            bool cont = true;
            // The flag is never cleared, so the loop ends only through the break on a null entry.
            while (cont)
            {
                // The entry stays null when the queue is empty, which sends the loop to the wait
                // branch below.
                QueueEntry? task = null;
                lock (locker)
                {
                    if (tasks.Count > 0)
                    {
                        LogDebug.WriteLine("Q: Dequeue (" + tasks.Count + ")");
                        task = tasks.Dequeue();
                        if (task == null)
                        {
                            LogDebug.WriteLine("Q: Got null so FINISH PCQ THREAD");
                            // Leaving the loop from inside the lock block still releases the lock.
                            break;
                        }
                    }
                }
                // playTrack runs outside the lock, so producers can keep adding entries while a
                // slow playback call is in progress.
                if (task != null)
                {
                    QueueEntry t = (QueueEntry)task;
                    if (t.Track != null)    // Line cannot be removed or error thrown
                    {
                        LogDebug.WriteLine("Q: Got " + t.Track.Name);
                        player.playTrack(t.Track, t.Enqueue, t.Position);
                    }
                }
                else   // Empty queue, wait for next entry
                {
                    LogDebug.WriteLine("Q: Waiting...");
                    // This blocks until EnqueueTask or Clear calls Set. Afterwards the loop checks
                    // the queue again.
                    wh.WaitOne();
                }
            }
        }
    }
}
