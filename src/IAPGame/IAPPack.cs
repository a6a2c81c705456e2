/*
 * Describes one in-app purchase pack with its product key, per-store ids, coin reward and type;
 * because it is serializable, it can be filled in through the Unity inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace IAPGame
{
  [Serializable]
  public class IAPPack
  {
    [Tooltip("Description for this pack")]
    public string name;
    [Header("Important: This is the key to buy")]
    public string idProduct;
    [Header("Pack's Id")]
    public string idPackIos;
    public string idPackAndroid;
    [Space(10)]
    [Tooltip("Users will be received coin/gem when purchase is successfully")]
    public int receiveCoin;
    public TypeIAP typeIAP;
    public ProductType type;
    public UnityAction<TypeIAP> onPurchaseCompleted;
    public UnityAction onPurchaseFailed;

    /// <summary>
    /// Sets only the key, product type and store ids; store ids left out default to empty.
    /// </summary>
    public IAPPack(string idproduct, ProductType type, string idandroid = "", string idios = "")
    {
      idProduct = idproduct;
      this.type = type;
      idPackIos = idios;
      idPackAndroid = idandroid;
    }
  }
}
