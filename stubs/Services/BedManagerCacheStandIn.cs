// Stand-in for the central cache service (BedManagerCache) that the library tells after each EIS
// and EVS write, so that other servers refresh: it records every notice it gets, for tests to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using BMS.ServicesWrapper.BMService;
using MinoTia.HL7.ITS;

namespace BMS.StandIns
{
    /// <summary>
    /// One notice the central cache got.
    /// </summary>
    public class Notice
    {
        public Notice(string kind, string key, string name)
        {
            Kind = kind;
            Key = key;
            Name = name;
        }

        /// <summary>The operation: UpdateEISCache, RemoveEISCache, UpdateEVSCache or RemoveEVSCache.</summary>
        public string Kind { get; private set; }

        /// <summary>The id's extension (EIS) or the code (EVS).</summary>
        public string Key { get; private set; }

        /// <summary>The entity name (EIS) or the vocabulary domain (EVS).</summary>
        public string Name { get; private set; }

        public override string ToString()
        {
            return Kind + " " + Key + " " + Name;
        }
    }

    /// <summary>
    /// Records the notices; Notices and WaitFor let a test see them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class BedManagerCacheStandIn : IBedManagerCache
    {
        private readonly List<Notice> _notices = new List<Notice>();

        /// <summary>
        /// The notices got so far, oldest first (a copy).
        /// </summary>
        public IList<Notice> Notices
        {
            get
            {
                lock (_notices)
                    return _notices.ToList();
            }
        }

        /// <summary>
        /// Waits until a notice that matches has come (the library sends them from the thread pool);
        /// false when none came within the timeout.
        /// </summary>
        public bool WaitFor(Func<Notice, bool> match, TimeSpan timeout)
        {
            DateTime deadline = DateTime.UtcNow + timeout;
            lock (_notices)
            {
                while (!_notices.Any(match))
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(_notices, left);
                }
                return true;
            }
        }

        public void UpdateEISCache(II id, string entityName)
        {
            Record("UpdateEISCache", id == null ? null : id.extension, entityName);
        }

        public void RemoveEISCache(II id, string entityName)
        {
            Record("RemoveEISCache", id == null ? null : id.extension, entityName);
        }

        public void UpdateEVSCache(string code, string vocabularyDomain)
        {
            Record("UpdateEVSCache", code, vocabularyDomain);
        }

        public void RemoveEVSCache(string code, string vocabularyDomain)
        {
            Record("RemoveEVSCache", code, vocabularyDomain);
        }

        private void Record(string kind, string key, string name)
        {
            lock (_notices)
            {
                _notices.Add(new Notice(kind, key, name));
                Monitor.PulseAll(_notices);
            }
        }
    }
}
