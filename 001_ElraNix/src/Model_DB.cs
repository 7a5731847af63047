/*
 * Stores favorited furniture model records in a local iBoxDB database under
 * Application.persistentDataPath. Start opens the database once and keeps the AutoBox in db.
 * SaveModelInfo, DelInfo, ReadInfo and ReturnModelNames all use that box against the Modeles_Table
 * table, keyed by modelName, so they work only after Start has run. ModelParameter is the row type
 * and is also what ReadJson fills from a JSON string through LitJson. ReadInfo and ReadJson
 * flatten a record into a list of strings, each in its own fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
using iBoxDB.LocalServer;
using LitJson;
using System.Linq;
using System.IO;
using System;
using System.Threading;

/// <summary>
/// 3D模型数据库管理
/// </summary>
public class Model_DB : MonoBehaviour {

    public static Model_DB instance;
 

    /// <summary>
    /// Row type for Modeles_Table and the target type for ReadJson; its public fields are what
    /// iBoxDB stores and what LitJson fills.
    /// </summary>
    public class ModelParameter
    {
        public string modelName;                //模型名称
        public string left_Image_Address;       //产品介绍图地址，用来在展示后保存模型时让用户共享
        public string model_Company;            //厂商
        public string model_Day;                //上市销售日期
        public string model_Phone;              //座机号码
        public string model_MobilePhone;        //手机号码
        public string model_Location;           //产地
        public string model_Type;               //家具类型
        public string model_Material;           //材质
        public string model_Size;               //尺寸
        public string model_Description;        //描述
        public string collectModel_Time;        //收藏时间
    }


    /// <summary>
    /// Set in Start from Application.persistentDataPath and used as the database root.
    /// </summary>
    string path;
    public   DB modelDB = null; //模型数据库对象值
    /// <summary>
    /// Null until Start opens the database; every data method dereferences it.
    /// </summary>
    public  DB.AutoBox db = null;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        path = Application.persistentDataPath;
        Debug.Log(path);
        // Opens the database only while db is still null.
        if (db == null)
        {
        
            // 将iBoxDB数据库文件的存储目录设置到指定目录
            DB.Root(path);
            Debug.Log("linked");
            // Runs before the database is created; see the method itself for why its body does
            // nothing at run time.
            Xamarin_IL2CPP_MakeSureClassesAreLinked();
            Debug.Log("create!");
            // DB.Root above must run before this constructor so the database files are placed
            // under path.
            modelDB = new DB(1);  //第一步新建数据库 开始数据库从数据库的最小的版本
          
            Debug.Log("config!");
           
            
                // 初始化表，添加索引 Modeles_Table 是表名  modelName 是主键
            modelDB.GetConfig().EnsureTable<ModelParameter>("Modeles_Table", "modelName");
     
           
            Debug.Log("min config!");
            //优化与调整存储选项
            modelDB.MinConfig();
            Debug.Log("opnen!");
            // The table must be ensured and configuration finished before Open; after this the
            // returned AutoBox is the handle every data method uses.
            db = modelDB.Open();  
           
            
            
            
           
        }
       
     }




    /// <summary>
    /// 保存模型数据信息
    /// </summary>
    /// <param name="_modelName"></param>
    /// <param name="_model_Company"></param>
    /// <param name="_model_Day"></param>
    /// <param name="_model_Phone"></param>
    /// <param name="_model_MobilePhone"></param>
    /// <param name="_model_Location"></param>
    public void SaveModelInfo(string _modelName,string left_Image_Address, string _model_Company, string _model_Day, string _model_Phone, string _model_MobilePhone, 
                              string _model_Location, string _model_Type, string _model_Material, string _model_Size, string _model_Description, string _collectModel_Time)
    {
        ModelParameter add_modelparameter = new ModelParameter();
        add_modelparameter.modelName = _modelName;
        add_modelparameter.left_Image_Address = left_Image_Address;
        add_modelparameter.model_Company = _model_Company;
        add_modelparameter.model_Day = _model_Day;
        add_modelparameter.model_Phone = _model_Phone;
        add_modelparameter.model_MobilePhone = _model_MobilePhone;
        add_modelparameter.model_Location = _model_Location;
        add_modelparameter.model_Type = _model_Type;
        add_modelparameter.model_Material = _model_Material;
        add_modelparameter.model_Size = _model_Size;
        add_modelparameter.model_Description = _model_Description;
        add_modelparameter.collectModel_Time = _collectModel_Time;

        // Inserts a new row keyed by _modelName; because modelName is the table key, each name
        // maps to at most one row.
        db.Insert("Modeles_Table", add_modelparameter);
    }

    /// <summary>
    /// 删除模型数据信息
    /// </summary>
    /// <param name="modelname"></param>
    public void DelInfo(string modelname) {
        try
        {
            // Deletes by key, which is the model name; the success log runs only if Delete does
            // not throw, and any exception goes on to the caller.
            db.Delete("Modeles_Table", modelname);
            Debug.Log("删除成功");
        }
        catch (Exception e)
        {
            throw e;
        }

    }


    /// <summary>
    /// 模型参数查询
    /// </summary>
    /// <param name="modelname"></param>
    /// <returns></returns>
    public List<string> ReadInfo(string modelname)
    {
        List<string> list = new List<string>();
        //查询指定名称的模型数据
        var rows = db.Select<ModelParameter>("from Modeles_Table where modelName==?", modelname);
        // With modelName as the key this adds ten strings for a match or none, so the list has 10
        // or 0 items; modelName and collectModel_Time are left out, so index 0 is the image
        // address and index 1 the company.
        foreach (var s in rows)
        {
            list.Add(s.left_Image_Address);
            list.Add(s.model_Company);
            list.Add(s.model_Day);
            list.Add(s.model_Phone);
            list.Add(s.model_MobilePhone);
            list.Add(s.model_Location);
            list.Add(s.model_Type);
            list.Add(s.model_Material);
            list.Add(s.model_Size);
            list.Add(s.model_Description);
        }
        return list;
    }

    /// <summary>
    /// 按模型收藏时间降序排序查询所有模型名，方便前端展示查看
    /// </summary>
    /// <returns></returns>
    public List<string> ReturnModelNames()
    {
        List<string> modelNames = new List<string>();//所有产品名称
        //降序排序查询所有产品名称，方便前端展示查看
        var rows = db.Select<ModelParameter>("from Modeles_Table order by  collectModel_Time  desc");
        // collectModel_Time is a string, so the descending order is string order, which matches
        // time order only when every stored time uses the same sortable format.
        foreach (var s in rows)
        {
            modelNames.Add(s.modelName);
        }
        return modelNames;
    }

    /// <summary>
    /// Json转成List<string>
    /// 通过模型信息自动生成App二维码中附加的json串转成存储格式来的List<string>，方便存储
    /// 返回值为List<string>，内容依次为： left_Image_Address,modelName,model_Company,model_Type,model_Material,model_Size,model_Description,
    /// model_Day,model_Phone,model_MobilePhone model_Location.
    /// 当输入为null时，返回值为null，请注意判断返回值是否为null！
    /// </summary>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    public List<string> ReadJson(string jsonStr)
    {
        // Only null is caught here; an empty or malformed string goes on to JsonMapper without any
        // handling in this method.
        if (jsonStr == null)
        {
            return null;
        }

        List<string> list = new List<string>();
        ModelParameter p = JsonMapper.ToObject<ModelParameter>(jsonStr);
        // This order differs from ReadInfo: modelName is at index 1 and the company at index 2,
        // and collectModel_Time is left out, giving 11 items.
        list.Add(p.left_Image_Address);
        list.Add(p.modelName);
        list.Add(p.model_Company);
        list.Add(p.model_Type);
        list.Add(p.model_Material);
        list.Add(p.model_Size);
        list.Add(p.model_Description);
        list.Add(p.model_Day);
        list.Add(p.model_Phone);
        list.Add(p.model_MobilePhone);
        list.Add(p.model_Location);

        return list;
    }

    /// <summary>
    /// Every statement sits behind a check that the current tick count is zero, which the clock
    /// does not report at run time, so the body never executes; it only names FileStream, File,
    /// FileShare, string.Intern and Thread.Sleep in code.
    /// </summary>
    private static void Xamarin_IL2CPP_MakeSureClassesAreLinked() {
		if (DateTime.Now.Ticks == 0) {
			var f = FileAccess.ReadWrite;
			var fs = FileShare.ReadWrite;
			new FileStream("", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
			new FileStream("", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 1, false);
			File.Delete(f.ToString());
			File.Exists(fs.ToString());
			string.Intern(FileOptions.None.ToString());
			Thread.Sleep(FileMode.OpenOrCreate.GetHashCode());
		}
	}





}
