using System.Collections.Generic;

namespace ElraNix.Data
{
    /// <summary>
    /// 3D场景的环境数据：设计内容里的单品，及其各个实例的摆放
    /// </summary>
    public class EnvData
    {
        public DesignContent designContent;

        public class DesignContent
        {
            public List<ProductData> productdataList;
        }

        public class ProductData
        {
            public string number;//单品编号
            public string productname;//模型名
            public ProductCategoryEnum productcategory;
            public double[] originposition;
            public double[] originrotation;
            public double[] originscale;
            public List<ProductInstance> productinstancelist;
        }

        public class ProductInstance
        {
            public string modelglobalid;//模型全局ID
            public string targetid;
            public double[] originposition;
            public double[] originrotation;
            public double[] originscale;
            public double[] position;
            public double[] rotation;
            public double[] scale;
        }
    }
}
