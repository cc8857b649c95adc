/*
 * Base for the game missions. It ties a milestone to one GameMetrics instance and keeps each
 * mission's saved target in that instance's MilestoneData. Attach sets Progress to Goal, stores
 * the metrics and then calls the subclass's SetupMilestone. Cleanup removes the saved values of a
 * completed mission and drops the metrics reference while keeping Progress. Saved values sit in an
 * int slot and a float slot, reached through GetInt/SetInt/ClearInt and their float twins. For
 * Game-type milestones every storage call does nothing unless AlwaysSaveData is set.
 */
using System;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam
{
    public abstract class GameMilestoneBase : MilestoneBase, IGameMilestone
    {
        private const string GenericIntName = "I_";
        private const string GenericFloatName = "F_";

        /// <summary>
        /// When true, a Game-type milestone reads and writes MilestoneData like any other type.
        /// </summary>
        protected bool AlwaysSaveData;
       
        private string _storageId;

        public abstract void SetupMilestone();

        protected GameMilestoneBase(GameMilestoneType milestoneType, RewardValue rewardType)
        {
            MilestoneType = milestoneType;
            RewardType = rewardType;
            // Appending the milestone type gives missions of different types different ids, and so
            // different storage keys.
            Id += milestoneType;
        }

        protected GameMetrics Metrics { get; set; }

        public GameMilestoneType MilestoneType { get; private set; }
        public RewardValue RewardType { get; private set; }

        /// <summary>
        /// Gate for GetData, SetData and ClearData. When false, reads return the default, and
        /// writes and clears do nothing.
        /// </summary>
        private bool CanGetSetData
        {
            get { return AlwaysSaveData || MilestoneType != GameMilestoneType.Game; }
        }

        public void Attach(GameMetrics metrics)
        {
            // Progress starts at Goal, so a subclass that never sets Progress shows the full goal.
            // Metrics must be stored before SetupMilestone, because the subclasses read it there.
            Progress = Goal;
            Metrics = metrics;
            SetupMilestone();
        }

        public void Detach()
        {
            ClearBindings();
        }

        public override void Cleanup() 
        {
            // Progress is captured here and written back after base.Cleanup, so its last value
            // remains whatever base.Cleanup does to it.
            var progress = Progress;
            // Slots are removed only for completed missions. An unfinished mission keeps its saved
            // values for the next Attach.
            if (IsCompleted)
            {
                ClearInt();
                ClearFloat();
            }
            base.Cleanup();
            Metrics = null;
            Progress = progress;
        }

        /// <summary>
        /// Returns the saved absolute target, or on first use saves metric + Goal. Example: 40
        /// carrots and Goal 100 save 140, and later calls return 140 until the slot is cleared. A
        /// saved 0 counts as no value. When CanGetSetData is false the read is always 0 and the
        /// write does nothing, so the target is recomputed on every call.
        /// </summary>
        protected int SetupIntOrGetMissionGoal(int metric)
        {
            var value = GetInt();
            if (value == 0)
            {
                SetInt(value = metric + (int)Goal);
            }
            return value;
        }

        /// <summary>
        /// Float counterpart. A stored value within 0.1 of zero counts as unset.
        /// </summary>
        protected float SetupFloatOrGetMissionGoal(float metric)
        {
            var value = GetFloat(0);
            if (Math.Abs(value) < 0.1f)
            {
                SetFloat(value = metric + Goal);
            }
            return value;
        }

        protected int GetInt(string name, int @default = 0)
        {
            // Convert accepts a stored value of another numeric type, which a direct cast from
            // object would reject.
            return Convert.ToInt32(GetData(name, @default));
        }

        protected int GetInt()
        {
            return GetInt(GenericIntName);
        }

        protected float GetFloat(float def = 0f)
        {
            return GetFloat(GenericFloatName, def);
        }

        protected float GetFloat(string name, float @default = 0f)
        {
            return Convert.ToSingle(GetData(name, @default));
        }

        protected void SetInt(string name, int data)
        {
            SetData(name, data);
        }

        protected void SetFloat(string name, float data)
        {
            SetData(name, data);
        }

        protected void SetInt(int data)
        {
            SetData(GenericIntName, data);
        }

        protected void SetFloat(float data)
        {
            SetData(GenericFloatName, data);
        }

        protected void ClearInt()
        {
            ClearData(GenericIntName);
        }

        protected void ClearFloat()
        {
            ClearData(GenericFloatName);
        }

        protected object GetData<T>(string name, T @default)
        {
            if (!CanGetSetData)
            {
                return @default;
            }
            var storageKey = GetStorageKey(name);
            object value;
            if (Metrics.MilestoneData.TryGetValue(storageKey, out value)) return value;
            return @default;
        }

        protected void SetData<T>(string name, T data)
        {
            if (!CanGetSetData)
            {
                return;
            }
            var storageKey = GetStorageKey(name);
            if (!Metrics.MilestoneData.ContainsKey(storageKey))
            {
                Metrics.MilestoneData.Add(storageKey, data);
            }
            Metrics.MilestoneData[storageKey] = data;
        }

        protected void ClearData(string name)
        {
            if (!CanGetSetData)
            {
                return;
            }
            var storageKey = GetStorageKey(name);
            if (Metrics.MilestoneData.ContainsKey(storageKey))
            {
                Metrics.MilestoneData.Remove(storageKey);
            }
        }
        
        private string GetStorageKey(string name)
        {
            // Builds the key from Id, MilestoneType, RewardType, Goal formatted with "####" (no
            // decimals, so 145.6 becomes "146") and name, and keeps the result in _storageId.
            return _storageId ?? (_storageId = Id + MilestoneType + RewardType + Goal.ToString("####") + name);
        }

        protected string GetDescriptionFormatString()
        {
            // Looks up the description format in the resources under Id + "_Format".
            return ResourceManager.GetString(Id + "_Format");
        }

        public override string ToString()
        {
            // Fills the first placeholder with Goal as a whole number.
            return string.Format(GetDescriptionFormatString(), Goal.ToString("####"));
        }
    }
}
