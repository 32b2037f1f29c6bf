using System.Collections.Generic;
using EAICOM;
using OBKServer;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    public static class EaicomWrapper
    {
        public static void GetApplication(OBKServer.Application BELRAVEL)
        {
        }
        
        public static IEnumerable<Product> GetAllProducts(OBKServer.Application BELRAVEL)
        {
            var products = new List<Product>();
            
            return products;
        }

        public static Product GetProduct(BasketViewItem3 BasketViewItem)
        {
            var product = new Product();

            return product;
        }
    }
}
