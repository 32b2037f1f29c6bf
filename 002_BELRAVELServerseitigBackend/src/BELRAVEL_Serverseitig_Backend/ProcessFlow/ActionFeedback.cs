namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class ActionFeedback
    {
        [DataMember]
        public bool Successful { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Für zusätzliche Info.
        /// Wird nicht immer angezeigt!
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        public ActionFeedback()
        { }
    }
}
