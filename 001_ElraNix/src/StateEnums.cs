// 下载、加载、界面和解析的状态枚举

public enum DownloadState { NotStart, Downloading, Downloaded, DownloadError }

/// <summary>
/// In each enum here the first member is 0, the value of an unset field.
/// </summary>
public enum LoadingState { NotStart, Loading, Loaded, LoadWithError }

public enum UIStateEnum { Null, MainUI, FeedbackUI, ARUI, MeasureUI, ProductListUI, ScanUI }

public enum ARContentEnum { Null, SingleRealView, MultipleRealView }

public enum ParseStateEnum { NotStart, Parsing, Parsed }

public enum ParseErrorEnum { Null }

public enum Operation { Hand, Gyro }

public class ProductInfo { }
