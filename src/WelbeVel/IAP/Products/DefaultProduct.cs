using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.Products
{
    /// <summary>
    /// A store product with its icon and price. Buying it records it as bought; subclasses add what
    /// it pays. Its store metadata is answered once the store knows the product.
    /// </summary>
    public class DefaultProduct : IAPProduct
    {
        [Header("Shop")]
        public Sprite Sprite;
        public float Price;

        private readonly List<Action<ProductMetadata>> waitingForMetadata = new List<Action<ProductMetadata>>();

        protected override void ProductPurchase()
        {
        }

        public override void GetProductMetadata(Action<ProductMetadata> callback)
        {
            if (product != null)
            {
                callback(product.metadata);
            }
            else
            {
                waitingForMetadata.Add(callback);
            }
        }

        /// <summary>
        /// Called once the store has handed over the product.
        /// </summary>
        public override void Initialize()
        {
            foreach (Action<ProductMetadata> callback in waitingForMetadata)
            {
                callback(product.metadata);
            }
            waitingForMetadata.Clear();
        }
    }
}
