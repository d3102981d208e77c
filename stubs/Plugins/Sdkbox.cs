// Stand-in for the Sdkbox in-app purchase plug-in: products and purchases answered locally, unpaid.
using System;
using UnityEngine;

namespace Sdkbox
{
    public struct Product
    {
        public string name;
        public string price;
        public string currencyCode;
    }

    /// <summary>
    /// The billing component. On Start it reports init and the products it holds; a purchase
    /// answers onFailure (nothing is paid here) unless testPays is set. The host wires the
    /// events to SDKBoxHandler, as the Inspector would.
    /// </summary>
    public class IAP : MonoBehaviour
    {
        public static bool testPays; // host hook: tests only

        public Product[] products = new Product[0];

        public event Action<bool> onInitialized;
        public event Action<Product[]> onProductRequestSuccess;
        public event Action<Product> onSuccess;
        public event Action<Product, string> onFailure;

        static IAP ins;

        void Awake()
        {
            ins = this;
        }

        void Start()
        {
            if (onInitialized != null)
            {
                onInitialized(true);
            }
            if (onProductRequestSuccess != null)
            {
                onProductRequestSuccess(products);
            }
        }

        /// <summary>Answers at once through the wired events; nothing when no IAP component lives.</summary>
        public static void sdkbox_iap_purchase(string name)
        {
            if (ins == null)
            {
                return;
            }
            Product product = Array.Find(ins.products, p => p.name == name);
            if (testPays)
            {
                if (ins.onSuccess != null)
                {
                    ins.onSuccess(product);
                }
            }
            else if (ins.onFailure != null)
            {
                ins.onFailure(product, "unpaid: no billing service");
            }
        }
    }
}
