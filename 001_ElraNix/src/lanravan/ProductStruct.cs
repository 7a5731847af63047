/*
 * Holds a product's code, model name, type, status and favorite as public strings; print logs only
 * the code.
 */
using iBoxDB.LocalServer;
using UnityEngine;

namespace lanravan
{
    public class ProductStruct

    {
        public string productCode;
        public string modelName;
        public string type;
        public string status;
        public string favorite;

        public void print()
        {
            Debug.Log("ProductCode:" + productCode);
        }
    }
}
