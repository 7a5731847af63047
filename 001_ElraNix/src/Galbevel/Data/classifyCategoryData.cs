/*
 * Plain data classes for category responses. ClassifyCategory wraps a code, a message and a list
 * of top-level categories, each of which holds its own list of subcategories.
 */
using System.Collections.Generic;
namespace Galbevel.Data {
    /// <summary>
    /// Carries only a code and a message, with no data payload.
    /// </summary>
    public class PreUIData {
        public string code;
        public string message;
    }
    public class ClassifyCategory {
        public string code;
        public string message;
        public BaseClassifyData data;
    }

    public class BaseClassifyData {
        public List<FirstCategory> list;
    }

    public class FirstCategory {
        public string area_id;
        public string name;
        public string beid;
        public string img_url;
        public string add_time;
        public List<SecondCategory> sub_cat;
    }

    /// <summary>
    /// Has the same fields as FirstCategory but no further nesting.
    /// </summary>
    public class SecondCategory {
        public string area_id;
        public string name;
        public string beid;
        public string img_url;
        public string add_time;
    }
}
