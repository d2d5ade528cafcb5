/// <summary>
/// Distribution channel identifiers; General, the common channel, is value 0.
/// </summary>
public enum ChannelType
{
   General,// 通用渠道
   _360,//360

   BaiDu,
   XiaoMi,
   UUC,
   AnZhi,
}
