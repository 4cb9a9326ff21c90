/// <summary>
/// Integer result codes from the channel SDK, grouped by prefix: 100xxx for results any call can
/// return, 212xxx for account switching and 217xxx for the anti-addiction query. Because they are
/// const, their values are built into the code that uses them.
/// </summary>
public class UnionSDKStatusCode
{			
	// ## 通用状态码
	public const int SUCCESS			= 100000;			// 操作成功
	public const int NONSUPPORT			= 100001;		// 当前渠道不支持
	public const int FAIL				= 100002;			// 操作失败
	public const int PARAMS_ERROR		= 100003;		// 参数错误
	public const int CANCEL				= 100004;			// 用户取消操作
	public const int NO_INIT			= 100010;			// 未初始化
	public const int NO_LOGIN			= 100011;			// 未登录
	
	
	// ## 切换账号状态码
	public const int SWITCH_ACCOUNT_SUCCESS_TO_LOGIN = 212001;	// 切换账号成功需要进行登录操作
	public const int SWITCH_ACCOUNT_SUCCESS_AND_LOGIN = 212002;	// 切换账号成功并直接登录
		
	// ## 防沉迷状态码
	public const int ANTI_ADDICTION_NO_DATA = 217001;	// 未查询到防沉迷数据
	public const int ANTI_ADDICTION_UNDERAGE = 217002;	// 未成年用户
	public const int ANTI_ADDICTION_ADULT = 217003;	// 成年用户

}
