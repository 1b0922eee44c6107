using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: the special offer and the crystal packs. A completed purchase closes the shops and
/// gives the offer or the pack's crystals; a failed one gives nothing.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public const string SuperOffer = "com.selrarel.cats.evolution.superoffer";

	// The crystal packs: product id and the crystals it gives.
	public static readonly KeyValuePair<string, int>[] CrystalPacks =
	{
		new KeyValuePair<string, int>("com.selrarel.cats.evolution.crystals10", 10),
		new KeyValuePair<string, int>("com.selrarel.cats.evolution.crystals50", 50),
		new KeyValuePair<string, int>("com.selrarel.cats.evolution.crystals150", 150)
	};

	private static IStoreController _storeController;
	private static IExtensionProvider _storeExtensionProvider;

	public GameController Game;

	public static bool IsShopAvailable
	{
		get { return _storeController != null && _storeExtensionProvider != null; }
	}

	public void Init()
	{
		// A new scene has a new listener, so the store is started again.
		_storeController = null;
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(SuperOffer, ProductType.Consumable);
		foreach (var pack in CrystalPacks)
		{
			builder.AddProduct(pack.Key, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyConsumable(string productId)
	{
		if (!IsShopAvailable)
		{
			Debug.Log("BuyConsumable FAIL. Not initialized.");
			return;
		}
		var product = _storeController.products.WithID(productId);
		if (product != null && product.availableToPurchase)
		{
			Debug.Log("Purchasing product: " + product.definition.id);
			_storeController.InitiatePurchase(product);
		}
		else
		{
			Debug.Log("BuyConsumable FAIL. Product not found or not available: " + productId);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		_storeController = controller;
		_storeExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		var id = args.purchasedProduct.definition.id;
		Debug.Log("ProcessPurchase: PASS. Product: " + id);
		Game.FinishSucessPurchasing();
		if (id == SuperOffer)
		{
			BaseProfile.instance.OfferBuy = 1;
			Game.BuyOffer();
		}
		foreach (var pack in CrystalPacks)
		{
			if (id == pack.Key)
			{
				Game.SetCrystallAmount(pack.Value);
			}
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
	}
}
