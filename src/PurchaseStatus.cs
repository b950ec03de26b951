/// <summary>
/// Purchase outcomes, with OK as zero and so the default value.
/// </summary>
public enum PurchaseStatus
{
    OK = 0,
    Canceled = 1,
    Failed = 2
}
