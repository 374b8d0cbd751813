/*
 * Keeps the player's progress and economy state and stores it as AES-encrypted XML in isolated
 * storage. GameData owns one PlayerData: LoadGame replaces it with the stored copy or, on any
 * failure, writes the current one, and SaveGame overwrites the file. PlayerData's methods keep
 * derived values such as maxNumberOfHearts, isPremium and the life count in step with time and
 * unlocks, and WorldData groups per-level records and sums their scores. Serialized types here
 * expose public get/set properties and a parameterless constructor, as XmlSerializer requires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.OS;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;

namespace MoneyRunner
{
    public class GameData
    {
        private string savePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        private const string fileName = "saveData.dat";

        public PlayerData playerData { get; private set; }


        public GameData()
        {
            // Starts with a fresh default player, which stays in use if LoadGame fails.
            playerData = new PlayerData();
        }

        public void SaveGame(){

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain();

            IsolatedStorageFileStream file = null;

            // FileMode.Create truncates any existing save. The CryptoStream is disposed inside the
            // file's using block so its final padded block is flushed before the file closes;
            // reversing the order would leave the ciphertext cut short.
            using( file = store.OpenFile("saveData.dat",FileMode.Create,FileAccess.ReadWrite, FileShare.None)){
                using( var aes = new CryptoStream(file, createEncryptKey(), CryptoStreamMode.Write)){

                    XmlSerializer s = new XmlSerializer(typeof(PlayerData));

                    s.Serialize(aes, playerData);

                }
                }

                
            


            store.Dispose();

        }

        public void LoadGame() {

            


            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain();

            IsolatedStorageFileStream file = null;

            try {


                // FileMode.Open throws when no save exists, which sends a first run into the catch
                // block below.
                using (file = store.OpenFile("saveData.dat", System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None)) {
                    using (var aes = new CryptoStream(file, this.createDecryptKey(), CryptoStreamMode.Read)) {
                        XmlSerializer s = new XmlSerializer(typeof(PlayerData));

                        // DTD processing is prohibited and no resolver is set, so the decrypted
                        // XML cannot pull in external entities.
                        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                        // playerData is replaced only if decryption and deserialization both
                        // succeed; a wrong key or damaged file throws and leaves the current
                        // object untouched.
                        playerData = (PlayerData)s.Deserialize(XmlReader.Create(aes, settings));

                        file.Close();
                    }
                }
            }catch(Exception e){
            
                Console.WriteLine(e);

                // An unreadable save is kept beside the new one, not overwritten; a missing one is
                // simply created.
                if (store.FileExists(fileName)) { store.CopyFile(fileName, fileName + ".bad", true); }
                SaveGame();
            }


            store.Dispose();

        }

        /// <summary>
        /// Builds the AES encryptor from two constant strings: the UTF-8 bytes of the first 32
        /// characters form the key and of the first 16 the IV. createDecryptKey must use the same
        /// two strings, or saved files cannot be read back.
        /// </summary>
        private ICryptoTransform createEncryptKey() {

            const string sharedSecret = "REPLACE_WITH_SAVE_KEY_32_CHARS__";
            const string PasswordHash = "REPLACE_WITH_IV_";

            byte[] key = Encoding.UTF8.GetBytes(sharedSecret.Substring(0 , 32));
            byte[] IV = Encoding.UTF8.GetBytes(PasswordHash.Substring(0,16));
            return Aes.Create().CreateEncryptor(key, IV);
        }

        private ICryptoTransform createDecryptKey() {

           

            const string sharedSecret = "REPLACE_WITH_SAVE_KEY_32_CHARS__";
            const string PasswordHash = "REPLACE_WITH_IV_";

            byte[] key = Encoding.UTF8.GetBytes(sharedSecret.Substring(0, 32));
            byte[] IV = Encoding.UTF8.GetBytes(PasswordHash.Substring(0, 16));
            return Aes.Create().CreateDecryptor(key, IV);
        }
    }

   

    /// <summary>
    /// Serialized as a whole by GameData; the constructor's values are what a new player starts
    /// with and remain for any element missing from a loaded file.
    /// </summary>
    public class PlayerData {

        public List<WorldData> worldData { get; set; }
        public List<Flag> flags { get; set; }
        public int totalScore { get; set; }
        public int totalMoney { get; set; }

        public int cumulativeScore { get; set; }

        public int maxNumberOfLifes { get; set; }
        public int numberOfLifes { get; set; }
        public DateTime lastCheckForLifes { get; set; }

        public int numberOfHearts { get; set; }
        public int maxNumberOfHearts { get; set; }

        public bool isPremium { get; set; }
        public DateTime premiumExpirationDate { get; set; }

        public bool hasSeccondHeart { get; set; }
        public bool hasThirdHeart { get; set; }
        public bool hasFourthHeart { get; set; }
        public bool hasFifthHeart { get; set; }
        public bool hasSixtHeart { get; set; }

        public PlayerData()
        {
            worldData = new List<WorldData>();
            flags = new List<Flag>();
            totalScore = 0;
            totalMoney = 0;
            cumulativeScore = 0;
            // New players start with 10 of 15 lives and one heart slot, holding no hearts.
            numberOfLifes = 10;
            maxNumberOfLifes = 15;
            numberOfHearts = 0;
            maxNumberOfHearts = 1;
            // Both clocks start at creation time; premium is therefore already expired once
            // checkPremium runs.
            lastCheckForLifes = System.DateTime.Now;
            isPremium = false;
            premiumExpirationDate = System.DateTime.Now;
            hasSeccondHeart = false;
            hasThirdHeart = false;
            hasFourthHeart = false;
            hasFifthHeart = false;
            hasSixtHeart = false;
        }

        #region flags

        /// <summary>
        /// Adds the flag only when no flag with that ID exists, so this method never creates
        /// duplicates.
        /// </summary>
        public void setFlag(string ID) {
            if (!checkFlag(ID)) {
                flags.Add(new Flag(ID));
            }
        }

        public bool checkFlag(string ID) {
            if (flags.Find(x => x.ID == ID) != null) {
                return true;
            }
            return false;
        }


        #endregion

        #region worldData

        public void addWorldData(WorldData worldData)
        {
            this.worldData.Add(worldData);
        }

        /// <summary>
        /// Returns null when no entry has that worldId.
        /// </summary>
        public WorldData getWorldData(int worldId)
        {
            return worldData.Find(x => x.worldId == worldId);
        }

        #endregion

        /// <summary>
        /// Refreshes each world's own total first, then sums them: worlds totalling 1200 and 800
        /// give 2000.
        /// </summary>
        public void calcTotalScore() {
            this.totalScore = 0;
            foreach(WorldData data in worldData){
                data.calcTotalScore();
                this.totalScore += data.totalScore;
            }
        }

        /// <summary>
        /// Money earned raises both the spendable balance and cumulativeScore, while removeMoney
        /// lowers only the balance: adding 100 then removing 40 leaves totalMoney 60 and
        /// cumulativeScore 100. Neither method checks for negative amounts or balances.
        /// </summary>
        public void addMoney(int newMoney) {
            this.totalMoney += newMoney;
            this.cumulativeScore += newMoney;
        }

        public void removeMoney(int removedMoney) {
            totalMoney -= removedMoney;
        }

        public void useLife() {
            // The refill clock does not run while the hearts are full: it starts when one is spent.
            if (numberOfLifes >= getMaxNumberOfLifes()) { lastCheckForLifes = System.DateTime.Now; }

            // No lower bound is applied, so a call at zero lives gives -1.
            this.numberOfLifes -= 1;

        }


        public void setNumberOfHearts(int numberOfHearts) {

            this.numberOfHearts = numberOfHearts;
        }

        public void setMaxNumberOfHearts(int maxNumberOfHearts) {
            this.maxNumberOfHearts = maxNumberOfHearts;
        }

        /// <summary>
        /// Grants one life per whole 12 minutes since lastCheckForLifes, or per 6 with premium,
        /// capped at the same maximum getMaxNumberOfLifes returns. The clock moves by whole
        /// intervals only, so leftover minutes carry over: 30 minutes without premium gives 2 lives
        /// and advances the clock 24 minutes, leaving 6. At or above the maximum nothing changes,
        /// the clock included.
        /// </summary>
        public void checkLifes() {

            float minutes = (float)(System.DateTime.Now - lastCheckForLifes).TotalMinutes ;
            int countLifes = (int)minutes / 12;
            if (isPremium) {
                countLifes = (int)minutes / 6;
            }
            int maxLifes = maxNumberOfLifes;

            if (isPremium) {
                maxLifes += 15;
            }


            if (numberOfLifes < maxLifes) {

                    // At the cap the clock still moves by every counted interval: 14 of 15 lives
                    // after 60 minutes gives 15 and advances it 60 minutes.
                    numberOfLifes = numberOfLifes + countLifes < maxLifes ? numberOfLifes + countLifes : maxLifes;

                if (isPremium) {
                    lastCheckForLifes = lastCheckForLifes.AddMinutes(countLifes * 6);
                }else{
                    lastCheckForLifes = lastCheckForLifes.AddMinutes(countLifes * 12);
                }

            }

        }

        /// <summary>
        /// Must stay in step with the premium bonus used in checkLifes.
        /// </summary>
        public int getMaxNumberOfLifes() {
            int toReturn = maxNumberOfLifes;

            if (isPremium) {
                toReturn += 15;
            }

            return toReturn;
        }

        /// <summary>
        /// Adds lives only when the count and code match one of the two accepted pairs; any other
        /// input changes nothing. The result is not capped, and checkLifes adds none while the
        /// count is above the maximum.
        /// </summary>
        public void addLifes(int number, string code) {
            if (number == 5 && code == "GH52016MDP37921305") { //success
                numberOfLifes += 5;
            }else if (number == 10 && code == "GH102016MDP37921305") { //success
                numberOfLifes += 10;
            }
        }

        /// <summary>
        /// Sets the heart flag for a matching id and code pair, then always recomputes
        /// maxNumberOfHearts, even when nothing matched.
        /// </summary>
        public void unlockHeart(int id, string code) {
            if (id == 2 && code == "RH2-2016MDP37921305") {
                hasSeccondHeart = true;
            }else if (id == 3 && code == "RH3-2016MDP37921305") {
                hasThirdHeart = true;
            }else if (id == 4 && code == "RH4-2016MDP37921305") {
                hasFourthHeart = true;
            }else if (id == 5 && code == "RH5-2016MDP37921305") {
                hasFifthHeart = true;
            }else if (id == 6 && code == "RH6-2016MDP37921305") {
                hasSixtHeart = true;
            }

            checkHearts();
        }


        /// <summary>
        /// The branch follows isPremium as last set by checkPremium. One day or more rounds to
        /// whole days (2.6 days gives "3 d"); under a day truncates to hours; under an hour shows
        /// minutes and seconds.
        /// </summary>
        public string getRemainingPremium() {
            if (isPremium) {
                TimeSpan timeRemaining = premiumExpirationDate - System.DateTime.Now;

                if( timeRemaining.TotalDays >= 1){
                    return ((int)(timeRemaining.TotalDays + 0.5)) + " d";
                }else if (timeRemaining.TotalHours >= 1) {
                    return ((int)timeRemaining.TotalHours) + " h";
                }else{
                    return ((int)timeRemaining.TotalMinutes) + "m " + timeRemaining.Seconds + "s";
                }

            }else {
                return Language.noPremiumTime.Find(x => x.country == Language.CountryId).text;
            }

            
        }

        /// <summary>
        /// Unexpired premium is extended from its current end and expired premium restarts from
        /// now: 7 days bought with 3 left ends 10 days out. An unmatched code leaves days at 0,
        /// which still moves an expired date up to now.
        /// </summary>
        public void addPremiumTime(int value, string code) {

            DateTime now = System.DateTime.Now;
            int days = 0;

            if (value == 7 && code == "P7D-2016MDP37921305") { //success
                days = 7;


            }else if (value == 30 && code == "P30D-2016MDP37921305") { //success
                days = 30;
            }else if (value == 90 && code == "P90D-2016MDP37921305") { //success
                days = 90;
            }

            
            if (premiumExpirationDate < now) {
                premiumExpirationDate = now.AddDays(days);
            }else {
                premiumExpirationDate = premiumExpirationDate.AddDays(days);
            }

            checkPremium();
        }

        /// <summary>
        /// isPremium is stored rather than computed on read, so it stays as set here until this
        /// runs again.
        /// </summary>
        public void checkPremium() {
            isPremium = premiumExpirationDate > System.DateTime.Now;
        }


        /// <summary>
        /// Rebuilds the maximum from scratch as one base heart plus one per unlocked extra: second
        /// and fourth unlocked gives 3. numberOfHearts itself is not clamped here.
        /// </summary>
        public void checkHearts() {

            maxNumberOfHearts = 1;

            if (hasSeccondHeart) {
                maxNumberOfHearts++;
            }

            if (hasThirdHeart) {
                maxNumberOfHearts++;
            }

            if (hasFourthHeart) {
                maxNumberOfHearts++;
            }

            if (hasFifthHeart) {
                maxNumberOfHearts++;
            }

            if (hasSixtHeart) {
                maxNumberOfHearts++;
            }

        }

    }

    public class WorldData
    {
        public List<LevelData> levelData { get; set; }
        public int totalScore { get; set; }
        public bool isClear { get; set; }
        public int worldId { get; set; }

        public WorldData(int worldId)
        {
            this.worldId = worldId;
            this.levelData = new List<LevelData>();
            this.totalScore = 0;
            this.isClear = false;
        }

        /// <summary>
        /// Parameterless constructor for XmlSerializer; the 0 worldId is overwritten by the stored
        /// value when loading.
        /// </summary>
        public WorldData()
        {
            this.worldId = 0;
            this.levelData = new List<LevelData>();
            this.totalScore = 0;
            this.isClear = false;
        }


        #region levelData

        public void AddLevelData(LevelData levelData)
        {
            this.levelData.Add(levelData);

        }

        public LevelData getLevelData(int levelId)
        {
            return levelData.Find(x => x.levelId == levelId);
        }

        #endregion

        public void calcTotalScore() {
            this.totalScore = 0;

            foreach (LevelData data in levelData) {
                this.totalScore += data.maxScore;
            }

        }

    }
}
