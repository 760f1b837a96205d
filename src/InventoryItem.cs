/*
 * Describes one inventory item and the package that refills it, storing the held quantity in
 * ZPlayerPrefs under storeName. A package adds packageQuantity either after a market purchase or
 * by spending packageDonutsPrice donuts from MainVars. The quantity starts at one package size,
 * and loadItem replaces it with a stored value when one exists.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class InventoryItem
{
   public int itemQuantity;
   public string tipText;
   private string storeName;
   private string packageName;
   private int packageQuantity;
   private float packageMarketPrice;
   private int packageDonutsPrice;
   private string itemIcon;
   private string itemDescription;

   public InventoryItem(string stName, string pkgName, int pkgQty, float pkgMkt, int pkgDonuts, string tIcon)
   {
      tipText = string.Empty;
      itemDescription = string.Empty;

      storeName = stName;
      packageName = pkgName;
      packageQuantity = pkgQty;
      packageMarketPrice = pkgMkt;
      packageDonutsPrice = pkgDonuts;
      itemQuantity = pkgQty;
      itemIcon = tIcon;
   }

   public virtual void setText(string tDescription, string tTip)
   {
      itemDescription = tDescription;
      tipText = tTip;
   }

   public virtual Sprite getItemSprite()
   {
      return(FileManager.spriteLoad(itemIcon));
   }

   public virtual string getItemDescription()
   {
      return(itemDescription);
   }

   public virtual string getMarketName()
   {
      return(packageName);
   }

   public virtual string getMarketPrice()
   {
      // Fixed currency label plus two decimals: 0.99 gives USD 0.99.
      return("USD " + packageMarketPrice.ToString("0.00"));
   }

   public virtual string getDonutsPrice()
   {
      return(packageDonutsPrice.ToString("0"));
   }

   public virtual int getDonutsAmount()
   {
      return(packageDonutsPrice);
   }

   public virtual string getPackageAmount()
   {
      return(packageQuantity.ToString("0"));
   }

   public virtual bool haveDonuts()
   {
      bool chVal = false;

      // An exact balance is enough; 50 donuts buys a 50-donut package.
      if(MainVars.playerDonuts >= packageDonutsPrice)
         chVal = true;

      return(chVal);
   }

   public virtual void giveMarketPackage()
   {
      // Saves the item key and flushes ZPlayerPrefs right away.
      itemQuantity += packageQuantity;
      saveItem();
      ZPlayerPrefs.Save();
   }

   public virtual void giveDonutsPackage()
   {
      // Nothing changes when donuts are short. Otherwise quantity and balance change together, and
      // persistence goes through MainVars.dataSave(true) rather than saveItem.
      if(haveDonuts() == true)
      {
         itemQuantity += packageQuantity;
         MainVars.playerDonuts -= packageDonutsPrice;
         MainVars.dataSave(true);
      }
   }

   public virtual void takeItem()
   {
      // Never goes below zero; taking from an empty stack leaves 0 and still saves.
      itemQuantity -= 1;
      if(itemQuantity < 0)
         itemQuantity = 0;
      saveItem();
      ZPlayerPrefs.Save();
   }

   public virtual void loadItem()
   {
      // Without a stored key, the current quantity is kept.
      if(ZPlayerPrefs.HasKey(storeName) == true)
         itemQuantity = ZPlayerPrefs.GetInt(storeName);
   }

   public virtual void saveItem()
   {
      ZPlayerPrefs.SetInt(storeName,itemQuantity);
   }
}
