using System.Linq;
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Exposed to COM together with belravelProject, which holds exactly one instance of this class
    /// as its CrmData.
    /// </summary>
    [ComVisible(true)]
    public class belravelCrmData
    {
        /// <summary>
        /// Hier können Sie einen Link zur übergeordneten belravelProject Klasse festlegen
        /// </summary>
        public belravelProject ParentProject { get; set; }

        /// <summary>
        /// Der Link soll auch COM-sichtbar gelten
        /// </summary>
        public belravelProject Parent { get { return ParentProject; } set { ParentProject = value; } }
        



        /// <summary>
        /// belravelCrmData
        /// </summary>
        public belravelCrmData()
        {
            
        }

        /// <summary>
        /// belravelCrmData
        /// </summary>
        /// <param name="ParentProject"></param>
        public belravelCrmData(belravelProject ParentProject)
        {
            this.ParentProject = ParentProject;
        }



        /// <summary>
        /// Löscht das Objekt im Eltern-Objekt
        /// </summary>
        public void Delete()
        {
            // Requires ParentProject; with none set this throws NullReferenceException. The
            // project swaps in a new empty instance, and this object still keeps its Parent
            // reference.
            ParentProject.ClearCrmData();
        }

        /// <summary>
        /// Clont das aktuelle Objekt und gibt das Ergebnis zurück
        /// </summary>
        /// <returns>Das geclonte Objekt</returns>
        public belravelCrmData Clone()
        {
            // Copies only System and ProjectID. The clone has no parent until a project takes it
            // through SetCrmData.
            belravelCrmData CloneObject = new belravelCrmData
            {
                System = this.System,
                ProjectID = this.ProjectID,
                
            };
            

           
            return CloneObject;
        }



        /// <summary>
        /// WLS-Reference
        /// </summary>
        public string System { get; set; }

        /// <summary>
        /// ProjectId from System WLS
        /// </summary>
        public string ProjectID { get; set; }
    }
}
