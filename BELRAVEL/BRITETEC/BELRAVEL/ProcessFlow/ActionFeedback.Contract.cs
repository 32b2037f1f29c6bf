namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public partial class ActionFeedback
    {


        /// <summary>
        /// Für zusätzliche Info.
        /// Wird nicht immer angezeigt!
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Parameterless constructor that sets nothing, so Successful starts false and Message and
        /// Description start null.
        /// </summary>
        public ActionFeedback()
        { }
    }
}
