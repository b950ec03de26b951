/// <summary>
/// Result of a purchase attempt, passed to shop callbacks. It carries the status, the item id and
/// name, and, for wallet purchases, the price or the shortage with an error message. The other
/// properties are plain holders for callers to fill.
/// </summary>
public class Receipt {

    public Receipt(string id, string name) {
        Id = id;
        Name = name;
    }

    public string Id{ get; set;}

    public string Name{ get; set; }

    public double Amount { get; set; }

	public Money Price{ get; set; }

    public string CurrencyCode { get; set; }

    public string TransactionId { get; set; }

    public long Timestamp { get; set; }

    public string ErrorMessage { get; set; }

    /// <summary>
    /// Count how much more you need to buy this item (if you have not enough money)
    /// </summary>
    public Money Shortage { get; set; }

    public PurchaseStatus Status { get; set; }

    public bool IsReal { get; set; }
}
