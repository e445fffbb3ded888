/*
 * Groups a named set of dashboard user and registry settings, stamped with the time it was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace DORLATO.DashBoard.Optimizer
{
    public class SettingsStore
    {
        /// <summary>
        /// Both lists start empty so callers can add to them without null checks.
        /// </summary>
        public SettingsStore()
        {
            DashBoard = new List<Setting<DashBoardUserValue>>();
            Registry = new List<Setting<RegistryValue>>();
            DateTime = DateTime.Now;
        }

        public string Name { get; set; }
        public DateTime DateTime { get; set; }
        public List<Setting<DashBoardUserValue>> DashBoard { get; set; }
        public List<Setting<RegistryValue>> Registry { get; set; }
    }
}
