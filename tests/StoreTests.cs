using System.Collections;
using UnityEngine;
using Xunit;

public class StoreTests : World
{
	static IDictionary Upgrades { get { return (IDictionary)Singleton.GetInstance ().playerDetailsDict ["Upgrades"]; } }

	[Fact]
	public void LaunchDataThenBuyingAnUpgradeTakesItsCostAndSavesTheLevel ()
	{
		MainMenuUIManager menu = LoadMainMenu ();
		menu.StoreButtonClicked ();
		Host.Step ();
		StoreUIManager store = StoreUIManager.Instance;
		Assert.Equal ("500", store.playerCoinsText.text);

		store.BuyButtonPressed (1);

		Assert.Equal ("300", Singleton.GetInstance ().playerDetailsDict ["Coins"]);
		Assert.Equal ("1", Upgrades ["Health"]);
		string saved = PlayerPrefs.GetString ("PlayerGameDetails");
		Assert.Contains ("\"Coins\":\"300\"", saved);
		Assert.Contains ("\"Health\":\"1\"", saved);
		Assert.Empty (Host.Errors);
	}
}
