/*
 * Holds a parsed server reply made of a code, a message and a list of product records. Both
 * lookups scan data in order and match the first record whose productCode equals the product's
 * product_id. updateFromProductStructList copies the favorite count, model name and status into
 * para and reports whether a match was found.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System;
namespace lanravan
{
    public class ProductListStruct
    {
        public int code;
        public string message;
        public List<ProductStruct> data;

        [Obsolete("请使用updateFromProductStructList")]

        public ProductStruct getProductStruct(ProductData _product)
        {
            int cnt_data = data.Count;
            for (int i = 0; i < cnt_data; i++)
            {
                if (_product.para.product_id == data[i].productCode)
                {
                    return data[i];
                }
            }
            return null;
        }
        public bool updateFromProductStructList(ProductData _product)
        {
            // data must be set first, since a null list throws here.
            int cnt_data = data.Count;
            for (int i = 0; i < cnt_data; i++)
            {
                if (_product.para.product_id == data[i].productCode)
                {
                    // int.Parse throws if favorite is not an integer string, and then nothing is
                    // copied.
                    _product.para.likeNum = int.Parse(data[i].favorite);
                    _product.para.unique_model_name = data[i].modelName;
                    _product.para.status = data[i].status;
                    return true;
                }
            }
            return false;
        }
        public ProductListStruct()
        {

        }
    }

}
