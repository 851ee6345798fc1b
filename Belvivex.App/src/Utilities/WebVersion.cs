/*
 * Mutable holder for version details: availability and mandatory flags, a version string, a size,
 * current and latest build numbers, and lists of file and script names grouped as added, updated,
 * removed or skipped, plus errors.
 */
using System;
using System.Collections.Generic;

namespace Belvivex.App.Utilities
{
    internal class WebVersion
    {
        /// <summary>
        /// Each list is readonly and never replaced, so the properties hand out the live lists and
        /// callers fill them in place.
        /// </summary>
        private readonly List<string> _addedFiles = new List<string>();
        private readonly List<string> _removedFiles = new List<string>();
        private readonly List<string> _updatedScripts = new List<string>();
        private readonly List<string> _errors = new List<string>();
        private bool _isAvailable;
        private bool _isMandatory;
        private string _version;
        private long _size;
        private int _currentBuild;
        private int _latestBuild;
        private readonly List<string> _updatedFiles = new List<string>();
        private readonly List<string> _addedScripts = new List<string>();
        private readonly List<string> _skippedFiles = new List<string>();

        public bool IsAvailable
        {
            get => _isAvailable;
            set => _isAvailable = value;
        }

        public bool IsMandatory
        {
            get => _isMandatory;
            set => _isMandatory = value;
        }

        public string Version { get => _version; set => _version = value; }

        public long Size
        {
            get => _size;
            set => _size = value;
        }

        public int CurrentBuild
        {
            get => _currentBuild;
            set => _currentBuild = value;
        }

        public int LatestBuild
        {
            get => _latestBuild;
            set => _latestBuild = value;
        }

        public List<string> AddedFiles => _addedFiles;

        public List<string> UpdatedFiles => _updatedFiles;

        public List<string> RemovedFiles => _removedFiles;

        public List<string> AddedScripts => _addedScripts;

        public List<string> UpdatedScripts => _updatedScripts;

        public List<string> SkippedFiles => _skippedFiles;

        public List<string> Errors => _errors;

        /// <summary>
        /// Messages returns the same list as Errors, so adding to either shows in both.
        /// </summary>
        public List<string> Messages => Errors;

        /// <summary>
        /// Only the five add, update and remove lists count as changes; SkippedFiles and Errors do
        /// not.
        /// </summary>
        public bool HasChanges => AddedFiles.Count > 0 || this.UpdatedFiles.Count > 0 || RemovedFiles.Count > 0 || AddedScripts.Count > 0 || UpdatedScripts.Count > 0;
    }
}
