/*
 * An update file type with a list of conditions; the constructor starts Conditions as an empty
 * list, not null.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    public class FileUpdateVersion : FileUpdateType
    {
        #region Constructor

        public FileUpdateVersion()
        {
            Conditions = new List<FileUpdateCondition>();
        }
        #endregion

        #region Properties

        public List<FileUpdateCondition> Conditions { get; set; }
       #endregion
    }
    
}
