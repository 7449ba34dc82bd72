/// <summary>
/// 购买结果：是否购买成功，失败时的提示信息
/// </summary>
public class BuyResult
{
    public bool isBuy;
    public string message;
}
