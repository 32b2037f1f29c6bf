namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Holds one group name, listed in belravelUserInfo.Groups.
    /// </summary>
    public class belravelUserGroup
    {
        /// <summary>
        /// Name der Gruppe
        /// </summary>
        public string GroupName { get; set; }



        /// <summary>
        /// belravelUserGroup
        /// </summary>
        public belravelUserGroup()
        {
            
        }
    }
}
