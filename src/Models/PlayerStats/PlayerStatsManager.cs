/*
 * Holds the player's survival and skill stats, builds them in Initialize, and advances them each
 * tick in UpdateMainPlayerStats. Survival stats live in Stats and skill stats in UpgradableStats,
 * both keyed by name, and the public fields point at the same objects, so either route changes the
 * same stat. Initialize must run before the other methods: it sets the character and fills both
 * dictionaries that ItemUsed and the tick read. On each tick, energy, hunger and thirst change
 * over time and oxygen follows whether the character is underwater. Empty hunger, thirst or oxygen
 * then drains health, and low health regenerates slowly only when no drain applied.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using System.Collections.Generic;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatsManager
    {

        /// <summary>
        /// Survival stats by name, including Sprint, which has no field of its own.
        /// </summary>
        public Dictionary<string, PlayerStatChanging> Stats;

        /// <summary>
        /// Skill stats by name; each entry is also reachable through its matching field.
        /// </summary>
        public Dictionary<string, PlayerStatUpgradable> UpgradableStats;

        public PlayerStatChanging Health;

        public PlayerStatChanging Hunger;

        public PlayerStatChanging Thirst;

        public PlayerStatChanging Energy;

        public PlayerStatChanging Comfort;

        public PlayerStatChanging O2Level;

        public PlayerStatUpgradable Strength;

        public PlayerStatUpgradable Agility;

        public PlayerStatUpgradable Luck;

        public PlayerStatUpgradable Medical;

        public PlayerStatUpgradable Craft;

        public PlayerStatUpgradable Electronics;

        public PlayerStatUpgradable Mechanics;

        public PlayerStatUpgradable Farming;

        /// <summary>
        /// Set only by Initialize; UpdateMainPlayerStats reads its IsUnderWater and IsDead and
        /// calls ProcessDeath on it, so it must be set before the first tick.
        /// </summary>
        Character _character;

        public PlayerStatsManager()
        {
        }

        public void Initialize(Character character)
        {
            _character = character;
            // Order matters: WriteDefaults indexes the Stats entries created here, so calling it
            // first would throw KeyNotFoundException.
            InitializeStats();
            InitializeUpgradableStats();

            WriteDefaults();
        }

        void InitializeStats()
        {
            Stats = new Dictionary<string, PlayerStatChanging>();


            Stats["Hunger"] = new PlayerStatChanging();
            Stats["Hunger"].Initialize("Hunger", "stat-hunger", 0, 3000);

            Stats["Thirst"] = new PlayerStatChanging();
            Stats["Thirst"].Initialize("Thirst", "stat-thirst", 0, 3000);

            Stats["Health"] = new PlayerStatChanging();
            Stats["Health"].Initialize("Health", "stat-health", 0, 100);

            Stats["Energy"] = new PlayerStatChanging();
            Stats["Energy"].Initialize("Energy", "stat-energy", 0, 100);

            Stats["Comfort"] = new PlayerStatChanging();
            Stats["Comfort"].Initialize("Comfort", "stat-comfort", -20, 20);

            Stats["Sprint"] = new PlayerStatChanging();
            Stats["Sprint"].Initialize("Sprint", "stat-sprint", 0, 100);

            Stats["O2Level"] = new PlayerStatChanging();
            Stats["O2Level"].Initialize("O2Level", "stat-o2level", 0, 100);

            // The fields alias the dictionary entries, so a change made through a field or through
            // the dictionary reaches the same object.
            Health = Stats["Health"];
            Hunger = Stats["Hunger"];
            Thirst = Stats["Thirst"];
            Energy = Stats["Energy"];
            Comfort = Stats["Comfort"];
            O2Level = Stats["O2Level"];

            // Only these three get a BaseChangeSpeed here; the other stats keep whatever
            // PlayerStatChanging starts with.
            Hunger.BaseChangeSpeed = 0.84f;
            Thirst.BaseChangeSpeed = 0.56f;
            Energy.BaseChangeSpeed = 0.06f;
        }

        void InitializeUpgradableStats()
        {
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>();

            UpgradableStats["Strength"] = new PlayerStatUpgradable();
            Strength = UpgradableStats["Strength"];
            Strength.Initialize("Strength", "stat-strength", 0, 100);
            // Each skill gets five ascending thresholds; Agility and Luck use a lower ladder that
            // starts at 50.
            Strength.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Strength.StatIcon = "stat-strength";

            UpgradableStats["Agility"] = new PlayerStatUpgradable();
            Agility = UpgradableStats["Agility"];
            Agility.Initialize("Agility", "stat-agility", 0, 50);
            Agility.AddLevels(new List<float> { 50, 150, 300, 500, 1000 });
            Agility.StatIcon = "stat-agility";

            UpgradableStats["Luck"] = new PlayerStatUpgradable();
            Luck = UpgradableStats["Luck"];
            Luck.Initialize("Luck", "stat-luck", 0, 50);
            Luck.AddLevels(new List<float> { 50, 150, 300, 500, 1000 });
            Luck.StatIcon = "stat-luck";

            UpgradableStats["Medical"] = new PlayerStatUpgradable();
            Medical = UpgradableStats["Medical"];
            Medical.Initialize("Medical", "stat-medical", 0, 100);
            Medical.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Medical.StatIcon = "stat-medical";

            UpgradableStats["Craft"] = new PlayerStatUpgradable();
            Craft = UpgradableStats["Craft"];
            Craft.Initialize("Craft", "stat-craft", 0, 100);
            Craft.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Craft.StatIcon = "stat-craft";

            UpgradableStats["Electronics"] = new PlayerStatUpgradable();
            Electronics = UpgradableStats["Electronics"];
            Electronics.Initialize("Electronics", "stat-electronics", 0, 100);
            Electronics.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Electronics.StatIcon = "stat-electronics";

            UpgradableStats["Mechanics"] = new PlayerStatUpgradable();
            Mechanics = UpgradableStats["Mechanics"];
            Mechanics.Initialize("Mechanics", "stat-mechanics", 0, 100);
            Mechanics.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Mechanics.StatIcon = "stat-mechanics";

            UpgradableStats["Farming"] = new PlayerStatUpgradable();
            Farming = UpgradableStats["Farming"];
            Farming.Initialize("Farming", "stat-farming", 0, 100);
            Farming.AddLevels(new List<float> { 100, 250, 450, 750, 1200 });
            Farming.StatIcon = "stat-farming";
        }

        void WriteDefaults()
        {
            // Each survival stat starts at the upper number passed to its Initialize, except
            // Comfort, which starts at 0, the middle of its -20 to 20 range.
            Stats["Hunger"].CurrentValue = 3000;
            Stats["Thirst"].CurrentValue = 3000;
            Stats["Health"].CurrentValue = 100;
            Stats["Energy"].CurrentValue = 100;
            Stats["Comfort"].CurrentValue = 0;
            Stats["Sprint"].CurrentValue = 100;
            Stats["O2Level"].CurrentValue = 100;
        }

        public void ItemUsed(ConsumableItem item)
        {

            // Each effect is passed on as given; items never touch Sprint or O2Level.
            Stats["Hunger"].UpdateStat(item.HungerEffect);
            Stats["Thirst"].UpdateStat(item.ThirstEffect);
            Stats["Health"].UpdateStat(item.HealthEffect);
            Stats["Energy"].UpdateStat(item.EnergyEffect);
            Stats["Comfort"].UpdateStat(item.ComfortEffect);


            // Only healing trains Medical, at 5% of the heal: a HealthEffect of 20 adds 1 point.
            if (item.HealthEffect > 0) UpgradableStats["Medical"].AddPoints(item.HealthEffect * 0.05f);

        }

        public void UpdateMainPlayerStats(float deltaTime)
        {
            Energy.UpdateStatTimed(deltaTime);
            Hunger.UpdateStatTimed(deltaTime);
            Thirst.UpdateStatTimed(deltaTime);

            // Oxygen drains at 4 per unit of deltaTime underwater and refills at 8 above water. A
            // step can pass 0 or 100, and the value is snapped to that bound on a later call once
            // it has reached it.
            if (_character.IsUnderWater)
            {
                if (O2Level.CurrentValue > 0) O2Level.CurrentValue -= (deltaTime * 4);
                else O2Level.CurrentValue = 0;
            }
            else if (O2Level.CurrentValue < 100) O2Level.CurrentValue += (deltaTime * 8);
            else O2Level.CurrentValue = 100;

            
            // Records whether any drain hit health this tick, which blocks regeneration below.
            bool tookDamage = false;

            if (Hunger.CurrentValue <= 0)
            {
                // Drains scale with MaxValue. With MaxValue 100 and deltaTime in seconds,
                // starvation costs 10 health per minute, thirst 5 and lack of oxygen 400, so
                // suffocation is by far the fastest.
                Health.CurrentValue -= (deltaTime * Health.MaxValue * 0.1f / 60f);
                tookDamage = true;
            }

            if (Thirst.CurrentValue <= 0)
            {
                Health.CurrentValue -= (deltaTime * Health.MaxValue * 0.05f / 60f);
                tookDamage = true;
            }

            if (O2Level.CurrentValue <= 0)
            {
                Health.CurrentValue -= (deltaTime * Health.MaxValue * 4f / 60f);
                tookDamage = true;
            }

            // Returns before regeneration, so a dead character gets no health back this tick.
            if (Health.CurrentValue <= 0)
            {
                _character.ProcessDeath();
                return;
            }



            // Regeneration applies only below 50 health, and only up to a cap built from skill
            // progress.
            if (!tookDamage && Health.CurrentValue < 50 && !_character.IsDead)
            {
                // With Strength progress 0 and Medical progress 0.5, the cap is 20 and health
                // rises at 2 + 8 × 0.5 = 6 per unit of deltaTime; if both return 0, the cap is 0
                // and nothing regenerates.
                float regenerationCap = (Strength.GetProgressToMax() * 10f +
                    Medical.GetProgressToMax() * 40f);

                if (Health.CurrentValue < regenerationCap)
                {
                    Health.CurrentValue += (deltaTime * (2f +
                        8f * Medical.GetProgressToMax()));
                }
            }
        }
    }
}
