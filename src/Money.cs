/*
 * Holds a currency amount for display: a numeric amount, optional preformatted text and an
 * optional store currency code. FullAmountText puts the amount text into a localized format chosen
 * per currency code. When a zero amount has no text, it falls back to a localized "Free".
 */
using UnityEngine;
using System;


[System.Serializable]
public class Money {


    public MoneyType currency;
    public float amount;
    [HideInInspector]
    public string amountText;
    [HideInInspector]
    public string currencyCode;

    /// <summary>
    /// Leaves amount at zero; only the text is set, and that text is what gets displayed.
    /// </summary>
    public Money(string amountText, MoneyType currency, string currencyCode = "") {
        this.amountText = amountText;
        this.currency = currency;
        this.currencyCode = currencyCode;
    }

    public Money(float amount, MoneyType currency, string currencyCode = "") {
        this.amountText = amount.ToString();
        this.amount = amount;
        this.currency = currency;
        this.currencyCode = currencyCode;
    }

    public Money(MoneyType currency) {
        this.currency = currency;
    }

    protected Money() {
    }



    public Sprite CurrencyIcon {
        get {
            // Loads a sprite named after the currency type; for example, Real looks up
            // "RealMoney_Icon". The result is null if no such sprite exists.
            Sprite sprite = Resources.Load<Sprite>(currency.ToString() + "Money_Icon");
            return sprite;
        }
    }

    public string PriceFormat {
        get {
            // Without a currency code the amount is shown with no symbol or code.
            if (string.IsNullOrEmpty(currencyCode))
                return "{0}";

            string priceFormat = string.Empty;

            // Example: code USD looks up "CurrencyCode_USD". If that term is missing, the format
            // is "{0} USD", which gives "0.99 USD". A localized format must contain {0}.
            string formatId = string.Format("CurrencyCode_{0}", currencyCode);


            if (I2.Loc.LocalizationManager.TryGetTermTranslation(formatId, out priceFormat)) {
                return priceFormat;
            }
            else return "{0} " + currencyCode;
        }
    }

    public string FullAmountText {
        get {
            return string.Format(PriceFormat, AmountText);

        }
    }

    protected string AmountText {
        get {
            // Preformatted text takes priority. The numeric amount is used only when the text is
            // empty.
            if (string.IsNullOrEmpty(amountText)) {
                if (amount == 0) {
                    string resultAmountText;
                    // The format string has no placeholder, so the lookup key is always "Free"
                    // whatever the currency code.
                    string freeTag = string.Format("Free", currencyCode);
                    if (!I2.Loc.LocalizationManager.TryGetTermTranslation(freeTag, out resultAmountText))
                        resultAmountText = "Free";
                    return resultAmountText;
                }
                else return amount.ToString();
            }
            else return amountText;
        }
    }


}
