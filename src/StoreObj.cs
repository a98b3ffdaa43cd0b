/*
 * Describes one store item, with its identifiers, cost, amount and currency, as plain public
 * fields.
 */
using UnityEngine;
using System;

public class StoreObj
{
	public int		GameID = 0;
	public string 	AnalyticName;
	public int		GameEnumType = 0;
	public string	Identifier;
	public int		Cost = 0;
    public double localizedPrice = 0;
	public int		Amount = 0;
	public int		CurrencyID = 0;
    public string   Description;
    public string isoCurrencyID = String.Empty;
    public string transactionID = String.Empty;

    /// <summary>
    /// Copies only the listed fields; localizedPrice, isoCurrencyID and transactionID keep their
    /// default values on the copy.
    /// </summary>
    public StoreObj Copy ()
	{
		return new StoreObj ()
			{
				GameID			= GameID,
				AnalyticName	= AnalyticName,
				GameEnumType	= GameEnumType,
				Identifier		= Identifier,
				Cost			= Cost,
				Amount			= Amount,
				CurrencyID		= CurrencyID,
				Description		= Description
			};
	}
}
