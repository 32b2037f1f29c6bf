/*
 * Static helpers that map BELRAVEL application and basket-view objects to Product values; as
 * written, each returns a fresh empty result and never reads its argument.
 */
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
            return new List<Product>();
        }

        public static Product GetProduct(BasketViewItem3 BasketViewItem)
        {
            return new Product();
        }
    }
}
