/*
 * Keeps a static soldier roster in three groups: the activeSoldiers array and the living and dead
 * lists. Rank comes from XP thresholds, and the rank fixes each soldier's shootingRound,
 * shootingCooldown and hp from the per-rank constant structs. GetLivingSoldier takes the
 * highest-XP soldier out of the living list. Kills, XP, deaths and resurrections are written to
 * activeSoldiers entries in place. MoveActiveSoldiersToLiving then recomputes their stats, files
 * each one as living or dead, clears the array and resets the specialists. SoldierData is a
 * struct, so list entries must be copied out, changed and written back, while array elements can
 * be changed in place.
 */
using System.Collections.Generic;
using UnityEngine;

    public static class SoldierStorage
    {
        /// <summary>
        /// Rank thresholds: a soldier holds the highest rank whose threshold is not above its xp,
        /// and anything below privateXP is Rookie. These fields are mutable statics, so changing
        /// one moves the boundaries for both GetRank and SetDataValuesRelatedToRank.
        /// </summary>
        public static float privateXP = 2000f;
        public static float corporalXP = 6000f;
        public static float sergeantXP = 12000f;
        public static float lieutenantXP = 20000f;
        public static float captainXP = 35000f;
        public static float majorXP = 60000f;
        public static float colonelXP = 80000f;
        public static float generalXP = 100000f;

        /// <summary>
        /// Guards the one-time fill of hpRelatedToStars. Without it, a second call would Add
        /// existing keys, and Dictionary.Add throws ArgumentException on a duplicate key.
        /// </summary>
        private static bool isHpRelatedToStarsSet = false;
        private static Dictionary<string, float[]> hpRelatedToStars = new Dictionary<string, float[]>();

        /// <summary>
        /// Must be assigned before calling GetTotalSoldierCount, AddXPToActiveSoldiers,
        /// ResurrectEvacuatedSoldier or PrintAllSoldiers, because those index it without a null
        /// check. EmptyActiveSoldiers leaves it as an empty array, not null.
        /// </summary>
        public static SoldierData[] activeSoldiers;
        /// <summary>
        /// The Get methods return this list itself, and the Set methods swap in the caller's list.
        /// Any reference obtained before a Set no longer reflects storage after it.
        /// </summary>
        private static List<SoldierData> livingSoldiers = new List<SoldierData>(256);
        private static List<SoldierData> deadSoldiers = new List<SoldierData>(256);

        /// <summary>
        /// All six slots hold default values (type 0, alive false) until ResetSpecialists fills
        /// them.
        /// </summary>
        public static SpecialistData[] specialistData = new SpecialistData[6];

        /// <summary>
        /// Across the nine rank structs, each step up lowers shootingCooldown by 0.015 and raises
        /// hp by 6, while shootingRound stays 1. Rookie has 0.27 and 30, and General has 0.15 and
        /// 78.
        /// </summary>
        private struct RookieData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.27f;
            public const float hp = 30f;
        }

        private struct PrivateData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.255f;
            public const float hp = 36f;
        }

        private struct CorporalData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.24f;
            public const float hp = 42f;
        }

        private struct SergeantData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.225f;
            public const float hp = 48f;
        }

        private struct LieutenantData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.21f;
            public const float hp = 54f;
        }

        private struct CaptainData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.195f;
            public const float hp = 60f;
        }

        private struct MajorData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.18f;
            public const float hp = 66f;
        }

        private struct ColonelData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.165f;
            public const float hp = 72f;
        }

        private struct GeneralData
        {
            public const int shootingRound = 1;
            public const float shootingCooldown = 0.15f;
            public const float hp = 78f;
        }

        /// <summary>
        /// Declared from lowest to highest XP threshold, and GetRank and GetRankXPValue convert
        /// between this order and the thresholds.
        /// </summary>
        public enum SoldierRanks
        {
            Rookie,
            Private,
            Corporal,
            Sergeant,
            Lieutenant,
            Captain,
            Major,
            Colonel,
            General
        }

        public enum XPType
        {
            None = 0,
            Enemy,
            SpecialEnemy,
            Barrack,
            Tower,
            Bunker,
            RadioTower,
            LightVehicle,
            HeavyVehicle,
            LevelEnd,
            Missiles,
            EnemyRookie,
            EnemyGeneral,
            EnemyJuggernaut,
            EnemySuicide,
            EnemySniper,
            LevelDependent,
            SpecialVehicleDestroy
        }

        /// <summary>
        /// Adds the active array length to the purchased counts of five specialist types.
        /// extraSoldier is not among them, and the living and dead lists are not counted.
        /// </summary>
        public static int GetTotalSoldierCount()
        {
            return (activeSoldiers.Length + PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) +
                    PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) +
                    PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) +
                    PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) +
                    PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier));
        }

        /// <summary>
        /// Returns the stored list, not a copy, so changes made by the caller go straight into
        /// storage.
        /// </summary>
        public static List<SoldierData> GetLivingSoldierList()
        {
            return livingSoldiers;
        }

        public static List<SoldierData> GetDeadSoldierList()
        {
            return deadSoldiers;
        }

        public static void SetLivingSoldierList(List<SoldierData> soldiers)
        {
            livingSoldiers = soldiers;
        }

        public static void SetDeadSoldierList(List<SoldierData> soldiers)
        {
            deadSoldiers = soldiers;
        }

        /// <summary>
        /// Marks every entry with this id as dead because there is no break, unlike
        /// AddKillToSoldier. A null or empty array makes this a no-op.
        /// </summary>
        public static void KillActiveSoldier(int id)
        {
            if (activeSoldiers != null && activeSoldiers.Length > 0)
            {
                for (int i = 0; i < activeSoldiers.Length; i++)
                {
                    if (activeSoldiers[i].id == id)
                    {
                        activeSoldiers[i].isDead = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first entry with this id, so with duplicate ids only the earliest one gains
        /// the kill.
        /// </summary>
        public static void AddKillToSoldier(int id)
        {
            if (activeSoldiers != null && activeSoldiers.Length > 0)
            {
                for (int i = 0; i < activeSoldiers.Length; i++)
                {
                    if (activeSoldiers[i].id == id)
                    {
                        activeSoldiers[i].killCount++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// XP is granted only in Freeplay outside a single mission, and only to entries not marked
        /// dead. Each qualifying soldier receives the full amount rather than a share.
        /// </summary>
        public static void AddXPToActiveSoldiers(float amount)
        {
            if (LevelStatics.gameMode == LevelStatics.GameMode.Freeplay && !MenuProperties.isSingleMission)
            {
                for (int i = 0; i < activeSoldiers.Length; i++)
                {
                    if (!activeSoldiers[i].isDead)
                    {
                        activeSoldiers[i].xp += amount;
                    }
                }
            }
        }

        public static void AddLivingSoldier(SoldierData soldier)
        {
            livingSoldiers.Add(soldier);
        }

        public static void AddDeadSoldier(SoldierData soldier)
        {
            deadSoldiers.Add(soldier);
        }

        /// <summary>
        /// Scans for the maximum xp starting from a default struct (xp 0). Because the comparison
        /// is &lt;=, the last of several equal maxima wins: xp [500, 2000, 2000] returns and
        /// removes index 2. With an empty list it removes nothing and returns a default SoldierData
        /// (id 0, null name).
        /// </summary>
        public static SoldierData GetLivingSoldier()
        {
            SoldierData soldier = new SoldierData();
            if (livingSoldiers.Count > 0)
            {
                int soldierId = 0;
                for (int i = 0; i < livingSoldiers.Count; i++)
                {
                    if (soldier.xp <= livingSoldiers[i].xp)
                    {
                        soldier = livingSoldiers[i];
                        soldierId = i;
                    }
                }
                livingSoldiers.RemoveAt(soldierId);
            }
            return soldier;
        }

        /// <summary>
        /// Clears isDead on every entry with this id, mirroring KillActiveSoldier.
        /// </summary>
        public static void ResurrectEvacuatedSoldier(int id)
        {
            for (int i = 0; i < activeSoldiers.Length; i++)
            {
                if (activeSoldiers[i].id == id)
                {
                    activeSoldiers[i].isDead = false;
                }
            }
        }

        /// <summary>
        /// Walks the array from the end, so soldiers are appended to the living and dead lists in
        /// reverse array order.
        /// </summary>
        public static void MoveActiveSoldiersToLiving()
        {
            if (activeSoldiers == null)
                return;

            for (int i = activeSoldiers.Length - 1; i >= 0; i--)
            {
                if (!activeSoldiers[i].isDead)
                {
                    // SetDataValuesRelatedToRank refreshes the array element through ref and
                    // returns a copy, and that copy is what the list stores.
                    AddLivingSoldier(SetDataValuesRelatedToRank(ref activeSoldiers[i]));
                }
                else
                {
                    AddDeadSoldier(SetDataValuesRelatedToRank(ref activeSoldiers[i]));
                }
            }
            // Must come after both appends, since it replaces the array and resets the
            // specialists.
            EmptyActiveSoldiers();
        }

        /// <summary>
        /// Lifts any active or living soldier whose xp is below the threshold of the recruit level
        /// up to that threshold, then refreshes its stats. For example, with a Corporal recruit
        /// level, xp 2500 becomes 6000 and the soldier gets a 0.24 cooldown and 42 hp. Soldiers
        /// already above the threshold and all dead soldiers are left unchanged.
        /// </summary>
        public static void SetPromotionsIfNeeded()
        {
            if (activeSoldiers != null)
            {
                for (int i = 0; i < activeSoldiers.Length; i++)
                {
                    if (activeSoldiers[i].xp < GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel()))
                    {
                        activeSoldiers[i].xp = GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
                        SetDataValuesRelatedToRank(ref activeSoldiers[i]);
                    }
                }
            }

            if (livingSoldiers != null)
            {
                for (int i = 0; i < livingSoldiers.Count; i++)
                {
                    if (livingSoldiers[i].xp < GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel()))
                    {
                        // The List indexer returns a copy of the struct, so the copy is changed
                        // and then assigned back. Changing livingSoldiers[i] directly would not
                        // compile.
                        SoldierStorage.SoldierData renew = livingSoldiers[i];
                        renew.xp = GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
                        SetDataValuesRelatedToRank(ref renew);
                        livingSoldiers[i] = renew;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the six specialist types to fixed slots and marks all of them alive again.
        /// </summary>
        public static void ResetSpecialists()
        {
            specialistData[0].type = PlayerPurchasedStuff.ItemType.deltaForce;
            specialistData[1].type = PlayerPurchasedStuff.ItemType.machineGunner;
            specialistData[2].type = PlayerPurchasedStuff.ItemType.medic;
            specialistData[3].type = PlayerPurchasedStuff.ItemType.extraSoldier;
            specialistData[4].type = PlayerPurchasedStuff.ItemType.airborne;
            specialistData[5].type = PlayerPurchasedStuff.ItemType.grenadier;

            for (int i = 0; i < specialistData.Length; i++)
            {
                specialistData[i].alive = true;
            }
        }

        public static void EmptyActiveSoldiers()
        {
            activeSoldiers = new SoldierData[0];
            ResetSpecialists();
        }

        public static int GetLivingSoldierCount()
        {
            return livingSoldiers.Count;
        }

        /// <summary>
        /// Active soldiers are counted only when the array is non-null.
        /// </summary>
        public static int GetRectruitedSoldierCount()
        {
            if (activeSoldiers != null)
            {
                return (livingSoldiers.Count + deadSoldiers.Count + activeSoldiers.Length);
            }
            return (livingSoldiers.Count + deadSoldiers.Count);
        }

        /// <summary>
        /// Returns up to count soldiers from the living and dead lists (active soldiers excluded),
        /// ordered from most kills to fewest. Kill counts [3, 7, 5] with count 2 give [7, 5], and
        /// if fewer soldiers exist than requested, all of them are returned. A negative count
        /// throws OverflowException when the array is allocated.
        /// </summary>
        public static SoldierData[] GetTopSoldiers(int count)
        {
            SoldierData[] tempSoldierArray = new SoldierStorage.SoldierData[livingSoldiers.Count + deadSoldiers.Count];
            int soldierIndex = 0;
            for (int i = 0; i < livingSoldiers.Count; i++)
            {
                tempSoldierArray[soldierIndex] = livingSoldiers[i];
                soldierIndex++;
            }
            for (int i = 0; i < deadSoldiers.Count; i++)
            {
                tempSoldierArray[soldierIndex] = deadSoldiers[i];
                soldierIndex++;
            }

            // Sorts ascending by killCount, and the copy loop below reads from the end to reverse
            // that order. Array.Sort is not stable, so soldiers with equal kills may come out in
            // either order.
            System.Array.Sort(tempSoldierArray, (SoldierData soldier1, SoldierData soldier2) =>
            {
                return soldier1.killCount.CompareTo(soldier2.killCount);
            });

            SoldierData[] returnSoldiers = new SoldierData[count];

            if (livingSoldiers.Count + deadSoldiers.Count < count)
                returnSoldiers = new SoldierData[livingSoldiers.Count + deadSoldiers.Count];

            for (int i = 0; i < returnSoldiers.Length; i++)
            {
                returnSoldiers[i] = tempSoldierArray[tempSoldierArray.Length - 1 - i];
            }

            return returnSoldiers;
        }


        /// <summary>
        /// Each lower bound is inclusive, so xp 12000 is Sergeant and 11999 is Corporal.
        /// </summary>
        public static SoldierRanks GetRank(float xp)
        {
            if (xp < privateXP)
                return SoldierRanks.Rookie;
            else if (xp >= privateXP && xp < corporalXP)
                return SoldierRanks.Private;
            else if (xp >= corporalXP && xp < sergeantXP)
                return SoldierRanks.Corporal;
            else if (xp >= sergeantXP && xp < lieutenantXP)
                return SoldierRanks.Sergeant;
            else if (xp >= lieutenantXP && xp < captainXP)
                return SoldierRanks.Lieutenant;
            else if (xp >= captainXP && xp < majorXP)
                return SoldierRanks.Captain;
            else if (xp >= majorXP && xp < colonelXP)
                return SoldierRanks.Major;
            else if (xp >= colonelXP && xp < generalXP)
                return SoldierRanks.Colonel;
            else if (xp >= generalXP)
                return SoldierRanks.General;

            // Reached only when xp is NaN, because every comparison above is then false.
            return SoldierRanks.Rookie;
        }

        /// <summary>
        /// Returns the minimum xp for a rank, the inverse of GetRank. Rookie and any value outside
        /// the enum give 0.
        /// </summary>
        public static float GetRankXPValue(SoldierRanks soldierRank)
        {
            switch (soldierRank)
            {
                case SoldierRanks.Rookie:
                    return 0f;
                case SoldierRanks.Private:
                    return privateXP;
                case SoldierRanks.Corporal:
                    return corporalXP;
                case SoldierRanks.Sergeant:
                    return sergeantXP;
                case SoldierRanks.Lieutenant:
                    return lieutenantXP;
                case SoldierRanks.Captain:
                    return captainXP;
                case SoldierRanks.Major:
                    return majorXP;
                case SoldierRanks.Colonel:
                    return colonelXP;
                case SoldierRanks.General:
                    return generalXP;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// A value type: assigning, returning or reading it from a list copies it.
        /// </summary>
        [System.Serializable]
        public struct SoldierData
        {
            public int id;
            public bool isDead;
            public string name;
            public float xp;
            public int shootingRound;
            public float shootingCooldown;
            public float hp;
            public int killCount;
            public int faceId;
        }

        /// <summary>
        /// Uses the same boundaries as GetRank, writes the stats into the caller's variable through
        /// ref, and returns a copy of the result. With NaN xp, no branch matches and the stats stay
        /// as they were.
        /// </summary>
        public static SoldierData SetDataValuesRelatedToRank(ref SoldierData soldierData)
        {
            if (soldierData.xp < privateXP)
            {
                SetDataValues(ref soldierData, RookieData.shootingRound, RookieData.shootingCooldown, RookieData.hp);
            }
            else if (soldierData.xp >= privateXP && soldierData.xp < corporalXP)
            {
                SetDataValues(ref soldierData, PrivateData.shootingRound, PrivateData.shootingCooldown, PrivateData.hp);
            }
            else if (soldierData.xp >= corporalXP && soldierData.xp < sergeantXP)
            {
                SetDataValues(ref soldierData, CorporalData.shootingRound, CorporalData.shootingCooldown, CorporalData.hp);
            }
            else if (soldierData.xp >= sergeantXP && soldierData.xp < lieutenantXP)
            {
                SetDataValues(ref soldierData, SergeantData.shootingRound, SergeantData.shootingCooldown, SergeantData.hp);
            }
            else if (soldierData.xp >= lieutenantXP && soldierData.xp < captainXP)
            {
                SetDataValues(ref soldierData, LieutenantData.shootingRound, LieutenantData.shootingCooldown, LieutenantData.hp);
            }
            else if (soldierData.xp >= captainXP && soldierData.xp < majorXP)
            {
                SetDataValues(ref soldierData, CaptainData.shootingRound, CaptainData.shootingCooldown, CaptainData.hp);
            }
            else if (soldierData.xp >= majorXP && soldierData.xp < colonelXP)
            {
                SetDataValues(ref soldierData, MajorData.shootingRound, MajorData.shootingCooldown, MajorData.hp);
            }
            else if (soldierData.xp >= colonelXP && soldierData.xp < generalXP)
            {
                SetDataValues(ref soldierData, ColonelData.shootingRound, ColonelData.shootingCooldown, ColonelData.hp);
            }
            else if (soldierData.xp >= generalXP)
            {
                SetDataValues(ref soldierData, GeneralData.shootingRound, GeneralData.shootingCooldown, GeneralData.hp);
            }

            return soldierData;
        }

        private static void SetDataValues(ref SoldierData soldierData, int shootingRound, float shootingCooldown, float hp)
        {
            soldierData.shootingRound = shootingRound;
            soldierData.shootingCooldown = shootingCooldown;
            soldierData.hp = hp;
        }

        /// <summary>
        /// count is recomputed from the purchased item totals on every read, so it always follows
        /// the current purchases rather than a stored value.
        /// </summary>
        public struct SpecialistData
        {
            public PlayerPurchasedStuff.ItemType type;
            public bool alive;
            public int count { get { return PlayerPurchasedStuff.GetItemCount(type); } }
        }

        /// <summary>
        /// Star ratings 1, 2 and 3 map to indexes 0, 1 and 2, and the value there is scaled by a
        /// GameSettings factor. For example, 1 star gives 2 times the factor, 2 stars give 0 and 3
        /// stars give -2 times the factor. An unknown key, or stars outside 1 to 3, gives 0.
        /// </summary>
        public static float GetHpIncreaseRelatedToStars(string rankOrSpecialist, int stars)
        {
            if (!isHpRelatedToStarsSet)
            {
                isHpRelatedToStarsSet = true;
                // Rank keys are the enum names such as "Rookie", and lookups are case-sensitive,
                // so a caller must pass the exact enum spelling.
                hpRelatedToStars.Add(SoldierRanks.Rookie.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Private.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Corporal.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Sergeant.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Lieutenant.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Captain.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Major.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.Colonel.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add(SoldierRanks.General.ToString(), new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("medic", new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("machine_gunner", new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("delta_force", new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("paratrooper", new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("airborne", new float[] { 2f, 0f, -2f });
                hpRelatedToStars.Add("grenadier", new float[] { 2f, 0f, -2f });
            }

            if (!hpRelatedToStars.ContainsKey(rankOrSpecialist))
                return 0f;

            float[] values = hpRelatedToStars[rankOrSpecialist];
            if (stars > 0 && stars < (values.Length + 1))
                return values[(stars - 1)] * GameSettings.enemyBulletHitForceValueForStarsRelatedHPToSoldier;
            return 0f;
        }

        public static void PrintDeadSoldiers()
        {
            for (int i = 0; i < deadSoldiers.Count; i++)
            {
                Debug.Log((i + ": " + deadSoldiers[i].name));
            }
        }

        /// <summary>
        /// Requires activeSoldiers to be non-null, since its Length is read directly.
        /// </summary>
        public static void PrintAllSoldiers()
        {
            Debug.Log("Living:");
            for (int i = 0; i < livingSoldiers.Count; i++)
            {
                Debug.Log((i + ": " + livingSoldiers[i].name + ", faceId: " + livingSoldiers[i].faceId));
            }
            Debug.Log("Active:");
            for (int i = 0; i < activeSoldiers.Length; i++)
            {
                Debug.Log((i + ": " + activeSoldiers[i].name + ", faceId: " + activeSoldiers[i].faceId));
            }
            Debug.Log("Dead:");
            for (int i = 0; i < deadSoldiers.Count; i++)
            {
                Debug.Log((i + ": " + deadSoldiers[i].name + ", faceId: " + deadSoldiers[i].faceId));
            }
        }

        /// <summary>
        /// Copies the General constants into the caller's variables, with shootingRound widened
        /// from int to float.
        /// </summary>
        public static void GetGeneralData(ref float shootingRound, ref float shootingCooldown, ref float hp)
        {
            shootingRound = GeneralData.shootingRound;
            shootingCooldown = GeneralData.shootingCooldown;
            hp = GeneralData.hp;
        }
    }
