/// <summary>
/// Holds the names of the channel SDK's callback kinds and the integer ids for each sales channel.
/// Each callback name is a string equal to its constant's name, and the channel ids are plain ints.
/// Because they are const, these values are copied into any code that uses them, so a changed value
/// reaches only code that is rebuilt.
/// </summary>
public class UnionSDKConstants
{
	// ## 渠道SDK的各种状态码
	// * 初始化
	// * 登录
	// * 支付
	// * 切换账号
	// * 实名身份注册
	// * 防沉迷查询
	// * 退出游戏
	
	// ### 初始化回调
	public const string INIT = "INIT";
	// ### 登录回调
	public const string LOGIN = "LOGIN";
	// ### 支付回调
	public const string PAYMENT = "PAYMENT";
	// ### 切换账号回调
	public const string SWITCH_ACCOUNT = "SWITCH_ACCOUNT";
	// ### 实名身份注册回调
	public const string REAL_NAME_REGISTER = "REAL_NAME_REGISTER";
	// ### 防沉迷查询回调
	public const string ANTI_ADDICTION = "ANTI_ADDICTION";
	// ### 退出游戏回调
	public const string EXIT = "EXIT";
	
	// ## 渠道编号
	public const int PL_CHID_360            = 1001;
	/// <summary>
	/// Each channel id here has its own value. A new channel needs a number not used yet, so that
	/// code comparing ids can still tell the channels apart.
	/// </summary>
	public const int PL_CHID_91				= 1002;
	public const int PL_CHID_XIAOMI         = 1003;
	public const int PL_CHID_GFAN			= 1004;
	public const int PL_CHID_DUOKU			= 1005;
	public const int PL_CHID_DANGLE			= 1006;
	public const int PL_CHID_WANDOUJIA		= 1007;
	public const int PL_CHID_UC				= 1008;
	public const int PL_CHID_HUAWEI			= 1009;
	public const int PL_CHID_QQ				= 1010;
	public const int PL_CHID_YIYONGHUI		= 1011;
	public const int PL_CHID_ZTE			= 1012;
	public const int PL_CHID_NDUO			= 1013;
	public const int PL_CHID_ANZHI			= 1014;
	public const int PL_CHID_YINGYONGHUI	= 1015;
	public const int PL_CHID_YOUYI			= 1016;
	public const int PL_CHID_MUMAYI			= 1017;
	public const int PL_CHID_LENOVO			= 1018;
	public const int PL_CHID_NEARME			= 1019;
	public const int PL_CHID_37WAN			= 1020;
	public const int PL_CHID_4399			= 1021;
	public const int PL_CHID_WYX			= 1022;
	public const int PL_CHID_BAIDUYUN		= 2023;
	public const int PL_CHID_MPK			= 1024;
	public const int PL_CHID_YAYAWAN		= 1025;
	public const int PL_CHID_TAOBAO			= 1026;
	public const int PL_CHID_FEILIU			= 1027;
	public const int PL_CHID_LIQU			= 1028;
	public const int PL_CHID_51VAPP			= 1029;
	public const int PL_CHID_FENGKU			= 1030;
	public const int PL_CHID_SHIZIMAO		= 1031;
	public const int PL_CHID_YIYOU			= 1032;
	public const int PL_CHID_OPEAR			= 1033;
	public const int PL_CHID_WANPUSHIJI		= 1034;
	public const int PL_CHID_NETEASE		= 1035;
	public const int PL_CHID_SONY			= 1036;
	public const int PL_CHID_COOLPAD		= 1037;
	public const int PL_CHID_VIVO			= 1038;
	public const int PL_CHID_IAPPPAY		= 1039;
	public const int PL_CHID_UUC			= 1040;
	public const int PL_CHID_MUZHIWAN		= 1041;
	public const int PL_CHID_KUDONG			= 1042;
	public const int PL_CHID_PIPAW			= 1043;
	public const int PL_CHID_49APP			= 1044;
	public const int PL_CHID_DIANJIN		= 1045;
	public const int PL_CHID_BAORUAN		= 1046;
	public const int PL_CHID_3GMENHU		= 1047;
	public const int PL_CHID_EWAN			= 1048;
	public const int PL_CHID_GGG			= 1049;
	public const int PL_CHID_V5GAME			= 1050;
	public const int PL_CHID_178			= 1051;
	public const int PL_CHID_17173			= 1052;
	public const int PL_CHID_265G			= 1053;
	public const int PL_CHID_35I			= 1054;
	public const int PL_CHID_CHANGMENG		= 1055;
	public const int PL_CHID_ANFAN			= 1056;
	public const int PL_CHID_IDIAN			= 1057;
	public const int PL_CHID_BUS			= 1058;
	public const int PL_CHID_BAINA			= 1059;
	public const int PL_CHID_IFENG			= 1060;
	public const int PL_CHID_HTC			= 1061;
	public const int PL_CHID_GOMO			= 1062;
	public const int PL_CHID_KUWO			= 1063;
	public const int PL_CHID_IDREAMSKY		= 1064;
	public const int PL_CHID_PPS			= 1065;
	public const int PL_CHID_PPTV			= 1066;
	public const int PL_CHID_RENREN			= 1067;
	public const int PL_CHID_155			= 1068;
	public const int PL_CHID_SAMSUNG		= 1069;
	public const int PL_CHID_51MRP			= 1070;
	public const int PL_CHID_SOGOU			= 1071;
	public const int PL_CHID_SOHU			= 1072;
	public const int PL_CHID_251WAN			= 1073;
	public const int PL_CHID_POP18			= 1074;
	public const int PL_CHID_WONIU			= 1075;
	public const int PL_CHID_WUKONG			= 1076;
	public const int PL_CHID_XUNLEI			= 1077;
	public const int PL_CHID_YOULONG		= 1078;
	public const int PL_CHID_YOUKU			= 1079;
	public const int PL_CHID_LEYO			= 1080;
	public const int PL_CHID_ANYU			= 1081;
	public const int PL_CHID_QINGTIAN		= 1082;
	public const int PL_CHID_KUHU			= 1083;
	public const int PL_CHID_BILIBILI		= 1084;
	public const int PL_CHID_SCLOUDM		= 1085;
	public const int PL_CHID_TYD			= 1086;
	public const int PL_CHID_YXPAI			= 1087;
	public const int PL_CHID_JINSHAN		= 1088;
	public const int PL_CHID_FLYME			= 1089;
	public const int PL_CHID_BAIDU			= 1090;
	/// <summary>
	/// The last store channel in this group is 1091, and the fixed carrier ids below start at 1200,
	/// which leaves unused numbers between the two groups.
	/// </summary>
	public const int PL_CHID_XHB			= 1091;

	// ## 固定渠道号
	// * 1200: 中国移动-应用基地
	// * 1201: 中国移动-游戏基地
	// * 1210: 中国电信-应用商店
	// * 1211: 中国电信-游戏基地
	// * 1220: 中国联通-应用商店
	// * 1221: 中国联通-游戏基地
	public const int PL_CHID_CMMARKET		= 1200;
	/// <summary>
	/// Fixed ids follow the list above: the tens digit picks the carrier pair (0, 1 or 2), and the
	/// units digit picks the pair's first (0) or second (1) entry. So 1211 is the second entry of
	/// the middle pair.
	/// </summary>
	public const int PL_CHID_CMGAME			= 1201;
	public const int PL_CHID_CTSTORE		= 1210;
	public const int PL_CHID_CTGAME			= 1211;
	public const int PL_CHID_CUSTORE		= 1220;
	public const int PL_CHID_CUGAME			= 1221;
}
