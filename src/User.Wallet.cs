/*
 * PlayerMoney keeps one currency balance in PlayerPrefs, starting at 30 when nothing is saved.
 * Withdrawal and Deposit change the amount, the display text and the saved value together. Wallet
 * caches one PlayerMoney per currency, checks whether a bill can be paid, and notifies onUpdated
 * after each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerMoney : Money
{
	public PlayerMoney(float amount, MoneyType currency) : base(amount, currency, string.Empty) {}

	public static PlayerMoney LoadFromPrefs(MoneyType moneyType) {
		return new PlayerMoney (PlayerPrefs.GetInt (GetPPrefsKey (moneyType), 30), moneyType);
	}

	private static string GetPPrefsKey(MoneyType currency) {
		return "Player.Wallet." + currency.ToString() + ".Amount";
	}

	public void Withdrawal(int value) {
		// Throws rather than letting the balance go negative.
		if (value > amount) {
			throw new InvalidOperationException ("Not enough money: + " + currency.ToString());
		}
		this.amount -= value;
		this.amountText = this.amount.ToString ();
		// Saved as an int, so any fractional part is dropped.
		PlayerPrefs.SetInt (GetPPrefsKey (this.currency), (int)this.amount);
	}
	
	public void Deposit(int value) {
		this.amount += value;
		this.amountText = this.amount.ToString ();
		PlayerPrefs.SetInt (GetPPrefsKey (this.currency), (int)this.amount);
	}
}

public class Wallet
{
	public Action<Wallet> onUpdated;
	private Dictionary<MoneyType, PlayerMoney> moneyList = new Dictionary<MoneyType, PlayerMoney>();
	public PlayerMoney GetMoneyItem(MoneyType type) {
		if (!moneyList.ContainsKey(type)) {
			moneyList[type] = PlayerMoney.LoadFromPrefs(type);
		}
		return moneyList[type];
	}

	public PlayerMoney VirtualBalance { get { return GetMoneyItem(MoneyType.Virtual); } }

	/// <summary>
	/// Returns whether the balance covers the bill and gives the shortfall: bill 50 against balance
	/// 30 gives false with a reminder of 20. When the balance covers it, the reminder is built from
	/// the currency alone.
	/// </summary>
	public bool Enough(Money bill, out Money reminder) {
		reminder = new Money(bill.currency);
		float diff = bill.amount - GetMoneyItem(bill.currency).amount;
		if (diff > 0) {
			reminder = new Money (diff, bill.currency, bill.currencyCode);
		}

		return (diff <= 0);
	}

	public void Withdrawal(Money value) {
		// The amount is truncated to an int, so 2.9 withdraws 2.
		GetMoneyItem (value.currency).Withdrawal ((int)value.amount);
		if (onUpdated != null) {
			this.onUpdated(this);
		}
	}
	
	public void Deposit(Money value) {
		GetMoneyItem (value.currency).Deposit ((int)value.amount);
		if (onUpdated != null) {
			this.onUpdated(this);
		}
	}
}
