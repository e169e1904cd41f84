/*
 * Sends analytics calls as JSON posts. Track, Alias and Identify each build a body keyed by the
 * userId held in Context and wrap it with a URL under ServiceUrl and a "basic " header value from
 * GetEncodedWriteKey. Each then appends the entry to Entries and calls SendEntries. SendEntries
 * takes every queued entry under SyncRoot and discards them once NumExceptions has reached
 * MAX_NUM_EXCEPTIONS. While AnalyticsEnabled is false it keeps only LogOnly entries, optionally
 * logs them, and hands them to the container's WorkerThreadPool for posting. Send failures there
 * raise the exception counter, which nothing in this class ever lowers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;
using MelmeTor.Web;


namespace MelmeTor.Application.Analytics
{
    public partial class SegmentIO : MelmeTor.Model.Base, IAnalytics
    {

        /// <summary>
        /// Context starts with only the userId, and Identify may add tags later;
        /// LogAnalyticsEnabled is a preference created on this container, while AnalyticsEnabled
        /// comes from the caller.
        /// </summary>
        public SegmentIO(MelmeTor.Model.Container container, DocObj<Boolean> analyticsEnabled, String writeKey, String userId)
            : base(container)
        {
            this.LogAnalyticsEnabled = DocFactory.CreatePref<Boolean>(container, ("LogAnalyticsEnabled"), false, true, false);

            this.AnalyticsEnabled = analyticsEnabled;
            this.writeKey = writeKey;
            this.Context = new Dictionary<string, object>() { { ("userId"), userId } };
            this.Entries = new List<SegmentIOEntry>();
        }

        /// <summary>
        /// Once three send attempts have failed in total, SendEntries still empties the queue on
        /// each call but posts nothing, so every later entry is lost.
        /// </summary>
        public static int MAX_NUM_EXCEPTIONS = 3;

        public void Track(AnalyticsEvent e)
        {
            Execute.Call(() =>
            {
                var dict = new Dictionary<string, object>();
                dict.Add(("event"), e.Name);
                dict.Add(("properties"), e.Properties);
                dict.Add(("userId"), this.Context[("userId")]);

                // The event's NumTimesFailed is carried only into the log line, and its LogEntry
                // flag becomes LogOnly, the only kind of entry that still goes out while
                // AnalyticsEnabled is false.
                var entry = new SegmentIO.SegmentIOEntry((ServiceUrl + "/v1/track"), ("basic " + GetEncodedWriteKey()), dict, e.NumTimesFailed, e.LogEntry);
                this.Entries.Add(entry);

                SendEntries();
            }, Execute.Mode.NeverFailLogExceptions);
        }

        public void Alias(String previousId)
        {
            Execute.Call(() =>
            {
                var dict = new Dictionary<string, object>();
                dict.Add(("previousId"), previousId);
                dict.Add(("userId"), this.Context["userId"]);

                // previousId is the old identity and the current Context userId the new one; the
                // entry is built without LogOnly, so it is dropped whenever analytics is disabled.
                var entry = new SegmentIO.SegmentIOEntry((ServiceUrl + "/v1/alias"), ("basic " + GetEncodedWriteKey()), dict, 0);
                this.Entries.Add(entry);

                SendEntries();
            }, Execute.Mode.NeverFailLogExceptions);
        }

        public void Identify(AnalyticsEvent e)
        {
            Execute.Call(() =>
            {
                var dict = new Dictionary<string, object>();
                dict.Add(("traits"), e.Properties);
                dict.Add(("userId"), this.Context[("userId")]);
                // Tags, where the event has them, are also copied into Context for this instance.
                object tags;
                if (e.Properties.TryGetValue(("tags"), out tags))
                    this.Context[("tags")] = tags;

                var entry = new SegmentIO.SegmentIOEntry((ServiceUrl + "/v1/identify"), ("basic " + this.GetEncodedWriteKey()), dict, 0);
                this.Entries.Add(entry);

                SendEntries();
            }, Execute.Mode.NeverFailLogExceptions);
        }

        private void SendEntries()
        {
            SegmentIOEntry[] todoEntries;

            // Copying and clearing under SyncRoot hands the queued batch off as a whole; entries
            // added after the copy wait for the next SendEntries call.
            lock (SyncRoot)
            {
                todoEntries = this.Entries.ToArray();
                this.Entries.Clear();
            }
            // When the failure count has reached MAX_NUM_EXCEPTIONS, the drained entries are
            // simply discarded.
            if (NumExceptions < MAX_NUM_EXCEPTIONS)
            {
                if (!this.AnalyticsEnabled.Value)
                {
                    // Example: with analytics off and a batch holding a Track entry whose LogEntry
                    // was true plus an Alias entry, only the Track entry is logged and sent.
                    todoEntries = todoEntries.Where(x => x.LogOnly).ToArray();
                }
                if (todoEntries.Length > 0)
                {
                    if (LogAnalyticsEnabled.Value)
                    {
                        foreach (var entry in todoEntries)
                        {
                            entry.Log();
                        }
                    }
                    Container.ComponentByType<MelmeTor.Threading.WorkerThreadPool>().StartWork(() =>
                    {
                        Execute.On(
                          typeof(WebException),
                          () =>
                          {
                              Execute.WithRetriesWithThreadSleep(4, 100, 2, delegate()
                              {
                                  foreach (var entry in todoEntries)
                                  {
                                      // Each entry gets up to two Send attempts: a success breaks
                                      // out, each failure raises the counter, and the loop moves
                                      // on to the next entry. Example: an entry failing twice adds
                                      // 2 to NumExceptions.
                                      for (var i = 0; i < 2; i++)
                                      {
                                          try
                                          {
                                              entry.Send();
                                              break;
                                          }
                                          catch (Exception)
                                          {
                                              IncExceptions();
                                          }
                                      }
                                  }
                              });
                          });
                    });

                }
            }
        }

        private Int32 NumExceptions
        {
            get { return this.numExceptions; }
        }

        /// <summary>
        /// Worker threads call this, so the read and the increment happen together under SyncRoot.
        /// </summary>
        private void IncExceptions()
        {
            lock (this.SyncRoot)
            {
                var num = NumExceptions;
                this.numExceptions = num + 1;
            }
        }

        private String writeKey;
        private Int32 numExceptions;
        private Object SyncRoot = new Object();
        private Dictionary<String, Object> Context;
        private List<SegmentIOEntry> Entries;

        public MelmeTor.Model.DocObj<Boolean> AnalyticsEnabled { get; private set; }
        public MelmeTor.Model.DocObj<Boolean> LogAnalyticsEnabled { get; private set; }

        #region SegmentIOEntry

        /// <summary>
        /// One queued POST: target URL, header value and body, plus the retry count shown in the
        /// log and the LogOnly flag used when analytics is disabled.
        /// </summary>
        sealed class SegmentIOEntry
        {
            string Url;
            string EncodedWriteKey;
            Dictionary<string, Object> Body;

            public Boolean LogOnly;
            public Int32 NumTimesFailed;

            public SegmentIOEntry(string url, string encodedWriteKey, Dictionary<string, Object> body, int numTimesFailed)
            {
                this.Url = url;
                this.EncodedWriteKey = encodedWriteKey;
                this.Body = body;
                this.NumTimesFailed = numTimesFailed;
            }

            public SegmentIOEntry(string url, string encodedWriteKey, Dictionary<string, Object> body, int numTimesFailed, bool logOnly) : 
                this(url, encodedWriteKey, body, numTimesFailed)
            {
                this.LogOnly = logOnly;
            }

            /// <summary>
            /// A new WebManager is created for every send; any exception is left to the attempt
            /// loop in SendEntries, which counts it.
            /// </summary>
            public void Send()
            {
              new MelmeTor.Web.WebManager().HttpPostJson(
                                Url,
                                EncodedWriteKey,
                                String.Empty,
                                Body
                                );
            }

            /// <summary>
            /// Writes the URL and retry count, then each body item; values that are
            /// string-to-string dictionaries are expanded one pair per line, and other values use
            /// their string form.
            /// </summary>
            public void Log()
            {
                MelmeTor.Logging.Logger.Debug(this.Url + (" (retry: ") + this.NumTimesFailed);
                if (Body != null)
                {
                    foreach (var entry in Body)
                    {
                        if (entry.Value is Dictionary<String, String>)
                        {
                            foreach (var sub in entry.Value as Dictionary<String, String>)
                            {
                                MelmeTor.Logging.Logger.Debug(("\t\t") + sub.Key + (": ") + sub.Value);
                            }
                        }
                        else
                        {
                            MelmeTor.Logging.Logger.Debug((" ") + entry.Key + (": ") + entry.Value);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
