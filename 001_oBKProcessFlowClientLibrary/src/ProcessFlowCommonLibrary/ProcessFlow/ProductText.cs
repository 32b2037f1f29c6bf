using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class ProductText
    {
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public string TextCode { get; set; }
        [DataMember]
        public string LanguageIsoCode { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public ProductText()
        {
            Context = new ObjectContext();
        }
    }
}
