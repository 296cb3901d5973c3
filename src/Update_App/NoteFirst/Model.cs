/*
 * Plain data classes filled from database rows. Each property name must equal a column name for
 * the reflection-based query to set it, and properties with no matching column keep their
 * defaults.
 */
using System;

namespace Ixririo.NoteFirst.Model
{
    public class JournalNameAbbreviations
    {
        public string JournalName { get; set; }
        public string Abbreviation { get; set; }
        /// <summary>
        /// This value is compared with the caller's time, so only rows newer than that time are
        /// selected.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}

namespace Ixririo.NoteFirst.Server.Model
{
    public class Edition
    {
        public string Function { get; set; }
        public string Name { get; set; }
        public string SysVersion { get; set; }
    }

    public class RssInfo
    {
        public string RssName { get; set; }
        public string RssUrl { get; set; }
        public string InformatioName { get; set; }
        public string RssIntroduction { get; set; }
    }

    public class NoteTemplate
    {
        public string Name { get; set; }
        public string NContent { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class IEResolveOnlineDatabase
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
