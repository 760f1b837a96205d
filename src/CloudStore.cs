/*
 * Packs game progress into one fixed-width text record and syncs it through Google Play Games
 * saved games. It also starts Play Games and the Facebook SDK. getCloudString writes MainVars and
 * Rewards fields between two "JMSDATA" markers, and setCloudString reads them back in the same
 * order and widths. dataSend stores the record and starts cloudSave. A successful login runs
 * cloudRead, whose callbacks store downloaded text under jmsdata and jmsbuffer, and dataRestore
 * parses jmsbuffer. Shared static flags gate each step: useCloud after cloudStart, started after
 * login, and isSync while a saved-game request is open.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Facebook.Unity;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class CloudStore : MonoBehaviour
{
   /// <summary>
   /// Leaderboard id used both to open the leaderboard UI and to report scores.
   /// </summary>
   [NonSerialized]
   private static string leaderBoard = "YOUR_LEADERBOARD_ID";
   /// <summary>
   /// Set only by a successful login; cloudRead and cloudSave do nothing until then.
   /// </summary>
   [NonSerialized]
   private static bool started = false;
   /// <summary>
   /// True while an Authenticate call is pending, so later cloudLogin calls only update GC_PostFunc
   /// instead of starting a second login.
   /// </summary>
   [NonSerialized]
   private static bool GC_isLogging = false;
   /// <summary>
   /// Action run after login succeeds: 1 opens the leaderboard and 0 adds nothing. Each cloudLogin
   /// call overwrites it, so the latest request wins.
   /// </summary>
   [NonSerialized]
   private static int GC_PostFunc = 0;
   /// <summary>
   /// Set once by cloudStart; cloud calls check it so nothing touches Play Games before activation.
   /// </summary>
   [NonSerialized]
   private static bool useCloud = false;
   /// <summary>
   /// True from opening the saved game until its callback chain ends or fails. While it is set,
   /// cloudRead and cloudSave calls are dropped, not queued.
   /// </summary>
   [NonSerialized]
   private static bool isSync = false;

   public static string getCloudString()
   {
      // The 7-char marker is followed by a 3-digit field that setCloudString parses and then
      // overwrites unused.
      string chSum = "JMSDATA000";
      // ToBinary text varies in length and may carry a minus sign, so each date gets a 3-digit
      // length prefix. For example, 18 characters are written as 018 followed by the digits.
      string dailyDate = Rewards.dailyReward.ToBinary().ToString();
      string weekDate = Rewards.weekReward.ToBinary().ToString();
      int dateSize = dailyDate.Length;
      int weekSize = weekDate.Length;
      // lastPlayer is the highest index, so the count is one more: lastPlayer 5 writes 0006 and
      // then six flags.
      int playerC = MainVars.lastPlayer + 1;

      // Zero padding lets the reader slice fields without separators: gameLevel 7 becomes 0007 and
      // playerDonuts 1234 becomes 00001234. A value wider than its format shifts every later
      // field.
      chSum = chSum + MainVars.gameLevel.ToString("0000");
      chSum = chSum + MainVars.playerIndex.ToString("0000");
      chSum = chSum + MainVars.playerLevel.ToString("0000");
      chSum = chSum + MainVars.playerDonuts.ToString("00000000");
      chSum = chSum + MainVars.playerLives.ToString("00000000");
      chSum = chSum + MainVars.donutsNeeded.ToString("0000");
      chSum = chSum + Rewards.dailyRewardTime.ToString("000");
      chSum = chSum + Rewards.weekRewardCount.ToString("000");
      chSum = chSum + (dateSize.ToString("000") + dailyDate);
      chSum = chSum + (weekSize.ToString("000") + weekDate);
      // "0100" is the level count read back by setCloudString, so it must match the lastLevel
      // (100) entries written by the loop below.
      chSum = chSum + "0100";
      for(int d=0; d < MainVars.lastLevel; d=d+1)
         chSum = chSum + MainVars.levelBuffer[d].ToString("0");
      chSum = chSum + playerC.ToString("0000");
      for(int d=0; d<=MainVars.lastPlayer; d=d+1)
         if(MainVars.charBuffer[d] == true)
            chSum = chSum + "1";
         else
            chSum = chSum + "0";
      // Quantities are written in list order, 4 digits each, so reading them back relies on
      // collectItems keeping the same order.
      chSum = chSum + MainVars.collectItems.Count.ToString("0000");
      for(int d=0; d<(MainVars.collectItems.Count); d=d+1)
         chSum = chSum + MainVars.collectItems[d].itemQuantity.ToString("0000");
      // An 8-digit length precedes the string; 00000000 means none, and the reader then stores an
      // empty string.
      if(ZPlayerPrefs.HasKey("last_game") == true)
      {
         string lastGame = ZPlayerPrefs.GetString("last_game");
         int lastSize = lastGame.Length;
         chSum = chSum + (lastSize.ToString("00000000") + lastGame);
      }
      else
         chSum = chSum + "00000000";
      chSum = chSum + "JMSDATA";
      return(chSum);
   }

   public static void setCloudString(string sData)
   {
      string chSum = sData;
      int chSize = 0;
      int rSize = 0;

      // Only text that starts and ends with JMSDATA is applied; anything else changes nothing. A
      // bad digit or short field makes int.Parse or Substring throw, and fields assigned before
      // that keep their new values.
      if((chSum.Length > 7) && ((chSum.Substring(0,7)) == "JMSDATA")
       && ((chSum.Substring(((chSum.Length)-7),7)) == "JMSDATA"))
      {
         // Each step reads one field from the front and cuts it off, in getCloudString's order.
         // The closing marker is left unread.
         chSum = chSum.Substring(7);
         chSize = int.Parse(chSum.Substring(0,3));
         chSum = chSum.Substring(3);
         MainVars.gameLevel = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         MainVars.playerIndex = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         MainVars.playerLevel = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         MainVars.playerDonuts = int.Parse(chSum.Substring(0,8));
         chSum = chSum.Substring(8);
         MainVars.playerLives = int.Parse(chSum.Substring(0,8));
         chSum = chSum.Substring(8);
         MainVars.donutsNeeded = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         Rewards.dailyRewardTime = int.Parse(chSum.Substring(0,3));
         chSum = chSum.Substring(3);
         Rewards.weekRewardCount = int.Parse(chSum.Substring(0,3));
         chSum = chSum.Substring(3);
         rSize = int.Parse(chSum.Substring(0,3));
         chSum = chSum.Substring(3);
         Rewards.dailyReward = System.DateTime.FromBinary(Convert.ToInt64(chSum.Substring(0,rSize)));
         chSum = chSum.Substring(rSize);
         rSize = int.Parse(chSum.Substring(0,3));
         chSum = chSum.Substring(3);
         Rewards.weekReward = System.DateTime.FromBinary(Convert.ToInt64(chSum.Substring(0,rSize)));
         chSum = chSum.Substring(rSize);
         // The counts stored in the record drive these loops, so levelBuffer, charBuffer and
         // collectItems must already hold at least that many entries.
         chSize = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         for(int d=0; d < chSize; d=d+1)
         {
            MainVars.levelBuffer[d] = int.Parse(chSum.Substring(0,1));
            chSum = chSum.Substring(1);
         }
         chSize = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         for(int d=0; d < chSize; d=d+1)
         {
            if(chSum.Substring(0,1) == "1")
               MainVars.charBuffer[d] = true;
            else
               MainVars.charBuffer[d] = false;
            chSum = chSum.Substring(1);
         }
         chSize = int.Parse(chSum.Substring(0,4));
         chSum = chSum.Substring(4);
         for(int d=0; d<chSize; d=d+1)
         {
            MainVars.collectItems[d].itemQuantity = int.Parse(chSum.Substring(0,4));
            chSum = chSum.Substring(4);
         }
         chSize = int.Parse(chSum.Substring(0,8));
         chSum = chSum.Substring(8);
         if(chSize > 0)
            ZPlayerPrefs.SetString("last_game",chSum.Substring(0,chSize));
         else
            ZPlayerPrefs.SetString("last_game",string.Empty);
         Rewards.weekRewardCheck = Rewards.weekRewardCount;
      }
   }

   public static void dataSend()
   {
      // Stores the record under jmsdata and empties jmsbuffer, then tries an upload. cloudSave
      // returns quietly when the cloud is not ready or a request is open.
      string chSum = getCloudString();
      ZPlayerPrefs.SetStringKey("jmsdata",chSum);
      ZPlayerPrefs.SetStringKey("jmsbuffer",string.Empty);
      cloudSave();
   }

   public static void dataRestore()
   {
      // Applies a waiting downloaded record, empties the buffer, and persists the result through
      // MainVars.dataSave(false).
      if(ZPlayerPrefs.HasDecryptedKey("jmsbuffer") == true)
      {
         setCloudString(ZPlayerPrefs.GetStringKey("jmsbuffer"));
         ZPlayerPrefs.SetStringKey("jmsbuffer",string.Empty);
         MainVars.dataSave(false);
      }
   }

   private static void FBStart()
   {
      if(FB.IsInitialized == false)
         FB.Init(FBInitCallback, null, string.Empty);
      else
         FB.ActivateApp();
   }

   private static void FBInitCallback()
   {
      if(FB.IsInitialized == true)
      {
         FB.ActivateApp();
         Debug.Log("JELLYMESS: Facebook SDK Initialized");
      }
      else
         Debug.Log("JELLYMESS: Failed to Initialize the Facebook SDK");
   }

   /// <summary>
   /// Enables saved games and activates Play Games as the Social platform; useCloud makes repeat
   /// calls do nothing. Signing in is a separate cloudLogin step.
   /// </summary>
   public static void cloudStart()
   {
      if(useCloud == false)
      {
         PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
         PlayGamesPlatform.InitializeInstance(config);
         PlayGamesPlatform.DebugLogEnabled = true;
         // Activate the Google Play Games platform
         PlayGamesPlatform.Activate();
         useCloud = true;

         FBStart();
         Debug.Log("JELLYMESS: Google Play Game Services Started");
      }
   }

   public static void cloudLogin()
   {
      cloudLogin(0);
   }

   public static void cloudLogin(int postFunc)
   {
      // Does nothing before cloudStart or when already signed in.
      if((useCloud == true) && (Social.localUser.authenticated == false))
      {
         GC_PostFunc = postFunc;
         if(GC_isLogging == false)
         {
            GC_isLogging = true;
            Social.localUser.Authenticate(GC_LoginCallback);
         }
      }
   }

   public static void showLeaderboard()
   {
      // When not signed in, requests login with action 1 so the leaderboard opens afterwards.
      if(Social.localUser.authenticated == true)
      {
         if(useCloud == true)
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoard);
      }
      else
         cloudLogin(1);
   }

   public static void cloudRead()
   {
      // Read and save open the same saved game with ReadCacheOrNetwork and UseUnmerged; only the
      // callback differs. isSync is set before the async open, so a second call made meanwhile is
      // dropped.
      if((useCloud == true) && (started == true) && (isSync == false))
      {
         ISavedGameClient ClientSavedGame = PlayGamesPlatform.Instance.SavedGame;
         if(ClientSavedGame != null)
         {
            isSync = true;
            ClientSavedGame.OpenWithAutomaticConflictResolution("JMSSAVED",DataSource.ReadCacheOrNetwork,ConflictResolutionStrategy.UseUnmerged,GC_ReadDataCallback);
         }
      }
   }

   public static void cloudSave()
   {
      if((useCloud == true) && (started == true) && (isSync == false))
      {
         ISavedGameClient ClientSavedGame = PlayGamesPlatform.Instance.SavedGame;
         if(ClientSavedGame != null)
         {
            isSync = true;
            ClientSavedGame.OpenWithAutomaticConflictResolution("JMSSAVED",DataSource.ReadCacheOrNetwork,ConflictResolutionStrategy.UseUnmerged,GC_SavedDataCallback);
         }
      }
   }

   public static void saveScore(int totLevels)
   {
      if(useCloud == true)
         Social.ReportScore(totLevels, leaderBoard, GC_SaveScoreCallback);
   }

   private static void GC_LoginCallback(bool success)
   {
      // Cleared first so the next cloudLogin can retry after a failure.
      GC_isLogging = false;
      if(success == true)
      {
         started = true;
         switch(GC_PostFunc)
         {
            case 1:
               showLeaderboard();
            break;
         }
         cloudRead();
         Debug.Log("JELLYMESS: Google Play Game Services Login OK");
      }
      else
         Debug.Log("JELLYMESS: Google Play Game Services Login FAIL");
   }

   private static void GC_SaveScoreCallback(bool success)
   {
      if(success == true)
         Debug.Log("JELLYMESS: Google Play Game Services Score Saved OK");
      else
         Debug.Log("JELLYMESS: Google Play Game Services Score Saved FAIL");
   }


   /// <summary>
   /// Second upload step: on success, commits the jmsdata text as ASCII bytes with a fixed
   /// 100-second played time and a non-empty description. On failure, releases isSync.
   /// </summary>
   private static void GC_SavedDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game)
   {
      if(status == SavedGameRequestStatus.Success)
      {
         string chSum = PlayerPrefs.GetString("jmsdata");
         byte[] chData = System.Text.Encoding.ASCII.GetBytes(chSum);
         TimeSpan chTime = TimeSpan.FromSeconds(100);
         ISavedGameClient ClientSavedGame = PlayGamesPlatform.Instance.SavedGame;
         SavedGameMetadataUpdate.Builder builderUpdate = new SavedGameMetadataUpdate.Builder();
         SavedGameMetadataUpdate goToSave = builderUpdate.WithUpdatedPlayedTime(chTime).WithUpdatedDescription("DorteVan Studios").Build();
         ClientSavedGame.CommitUpdate(game,goToSave,chData,GC_SendDataCallback);
      }
      else
         isSync = false;
   }

   private static void GC_SendDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game)
   {
      // End of the upload chain; isSync is released whatever the outcome.
      isSync = false;
      if(status == SavedGameRequestStatus.Success)
         Debug.Log("JELLYMESS: Google Play Game Services Data Saved OK");
      else
         Debug.Log("JELLYMESS: Google Play Game Services Data Saved FAIL");
   }

   private static void GC_ReadDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game)
   {
      // An empty description ends the read without downloading. Each path that does not reach
      // ReadBinaryData clears isSync, since no later callback would.
      if(status == SavedGameRequestStatus.Success)
      {
         if(game.Description != string.Empty)
         {
            ISavedGameClient ClientSavedGame = PlayGamesPlatform.Instance.SavedGame;
            if(ClientSavedGame != null)
            {
               Debug.Log("JELLYMESS: Google Play Game Services Data Block Download OK");
               ClientSavedGame.ReadBinaryData(game, GC_BinaryReadedCallback);
            }
            else
            {
               isSync = false;
               Debug.Log("JELLYMESS: Google Play Game Services Data Block Download FAIL");
            }
         }
         else
            isSync = false;
      }
      else
      {
         isSync = false;
         Debug.Log("JELLYMESS: Google Play Game Services Data Block Download FAIL");
      }
   }

   private static void GC_BinaryReadedCallback(SavedGameRequestStatus status, byte[] readedData)
   {
      isSync = false;
      if(status == SavedGameRequestStatus.Success)
      {
         string chSum = System.Text.Encoding.ASCII.GetString(readedData);
         // More than 14 characters are needed because the two 7-char markers alone take 14.
         // Shorter data is dropped.
         if(chSum.Length > 14)
         {
            PlayerPrefs.SetString("jmsdata",chSum);
            PlayerPrefs.SetString("jmsbuffer",chSum);
         }
      }
      else
         Debug.Log("JELLYMESS: Google Play Game Services Data Block Readed FAIL");
   }
}
