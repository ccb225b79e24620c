/*
 * Keeps one purchase record per product id for the user and round-trips it through JSON as a
 * product array of id, time, count and triggered. Lookups scan the list in order by id, and a miss
 * reads as 0 or false. InitProduct, BuyProduct and TriggerProduct change records, and call the
 * owner's NotifyDataChange when they add a record or set the triggered flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZUserIAPData : IJsonUserData
{
	private ZUserData _userData;

	private List<ProductData> _products;

	public ZUserIAPData(ZUserData user)
	{
		_userData = user;

		_products = new List<ProductData>();
	}

	public JSONObject ToJson()
	{
		var json = JSONObject.obj;
		var productList = JSONObject.arr;

		foreach (var product in _products)
		{
			var productJson = JSONObject.obj;
			productJson.AddField("id", product.id);
			productJson.AddField("time", product.activeTime);
			productJson.AddField("count", product.purchaseCount);
            productJson.AddField("triggered", product.triggered);
            productList.Add(productJson);
		}
		json.AddField("product", productList);
		return json;
	}

	/// <summary>
	/// Clears first, so input that is not an object, or that lacks a product array, leaves no
	/// records. The stored integers are narrowed to int.
	/// </summary>
	public void FromJson(JSONObject json)
	{
		_products.Clear();
		if (!json.IsObject)
			return;
		var productJson = json.GetField("product");
		if (productJson == null || !productJson.IsArray)
			return;

		var listCount = productJson.Count;
		for (var i = 0; i < listCount; i++)
		{
			var val = productJson[i];
			_products.Add(new ProductData
			{
				id = (int)val.GetField("id").i,
				activeTime = (int)val.GetField("time").i,
				purchaseCount = (int)val.GetField("count").i,
                triggered = val.GetField("triggered").b
			});
		}
	}
	
	/// <summary>
	/// Adds a record with zero purchases only when the id is new. An existing record keeps its time
	/// and count.
	/// </summary>
	public void InitProduct(int id, int time)
	{
		for (var i = 0; i < _products.Count; ++i)
		{
			if (_products[i].id == id)
				return;
		}

		_products.Add(new ProductData{
			id = id,
			activeTime = time,
			purchaseCount = 0
		});

		_userData.NotifyDataChange();
	}

	public int GetProductBuyCount(int id)
	{
		for (var i = 0; i < _products.Count; ++i)
		{
			if (_products[i].id == id)
				return _products[i].purchaseCount;
		}
		return 0;
	}

	public int GetProductActiveTime(int id)
	{
		for (var i = 0; i < _products.Count; ++i)
		{
			if (_products[i].id == id)
				return _products[i].activeTime;
		}
		return 0;
	}

	/// <summary>
	/// Increments an existing record in place. An unknown id gets a new record with count 1 and
	/// activeTime 0.
	/// </summary>
	public void BuyProduct(int id)
	{
		for (var i = 0; i < _products.Count; ++i)
		{
			if (_products[i].id == id)
			{
				++_products[i].purchaseCount;
				return;
			}
		}

		_products.Add(new ProductData{
			id = id,
			purchaseCount = 1
		});

		_userData.NotifyDataChange();
	}

    public bool IsProductTriggered(int id)
    {
        for (int i = 0; i < _products.Count; ++i)
        {
            if (_products[i].id == id)
            {
                return _products[i].triggered;
            }
        }
        return false;
    }

    /// <summary>
    /// Flags every matching record not yet triggered and notifies once per change. An id that is
    /// already triggered, or unknown, changes nothing.
    /// </summary>
    public void TriggerProduct(int id)
    {
        for (int i = 0; i < _products.Count; ++i)
        {
            if (_products[i].id == id && !_products[i].triggered)
            {
                  var p = _products[i];

                  p.triggered = true;

                  _products[i] = p;

                  _userData.NotifyDataChange();
            }
        }
    }

    /// <summary>
    /// True once any record has a purchase count above zero.
    /// </summary>
    public bool IsPaidUser()
	{
		for (var i = 0; i < _products.Count; ++i)
		{
			if (_products[i].purchaseCount > 0)
				return true;
		}
		return false;
	}

	public class ProductData
	{
		public int id;
		public int activeTime;
		public int purchaseCount;
        public bool triggered;
	}
}
