/*
 * A foundation keeps a vertical list of stage controllers, one per floor, each instantiated from
 * ConstrTargetsPrefab 4 units above the last. Init creates stage 0, and a stage calls AddStage
 * again when a part lands on the topmost floor. The foundation subscribes to each stage's part
 * events and, only when online, forwards them as reliable JSON messages stamped with its square's
 * grid position. Hits reduce StrengthPoints. SelfDestroy tears down every stage's parts, drops an
 * 80% refund, broadcasts, marks the square destroyed and removes itself, while Clear only removes
 * objects.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// Network payload for one part change. The stage fills in the part, stage and item name, and
    /// the foundation adds PosX and PosZ just before sending; destroy messages leave ItemName
    /// unset.
    /// </summary>
    public class ConstrPartChangedMessage
    {
        #region Public Fields

        public ConstructionPartType ConstructionPart;
        public int StageId;
        public int PosX;
        public int PosZ;
        public string ItemName;

        #endregion Public Fields
    }

    public class ConstructionFoundationController : MonoBehaviour, IDestructibleThing
    {
        #region Public Fields

        public string FoundationItemId;
        public GameObject ConstrTargetsPrefab;

        public bool ConstructionMode;
        public ConstructionSquare ConstructionSquare;
        public List<ConstructionStageController> StagesControllers;

        /// <summary>
        /// Index of the topmost stage, kept equal to StagesControllers.Count − 1 by starting at −1
        /// in Init and incrementing in AddStage.
        /// </summary>
        public int CurrentMaxStage;

        public int CurrentStage;

        /// <summary>
        /// Current hit points; the value at Init becomes _maxHp.
        /// </summary>
        public float StrengthPoints;
        public Action OnDestroyAction;

        #endregion Public Fields

        #region Private Fields

        private float _maxHp;
        private ConstructionItem _baseItem;

        #endregion Private Fields

        #region Public Properties

        public GameManager GameManager { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public void Init(ConstructionSquare constSquare, GameManager gameManager, ConstructionItem baseItem)
        {
            // StagesControllers and ConstructionSquare are assigned before AddStage, because it
            // adds to the list and hands the square to the new stage. SetCurrentStage(0) then
            // succeeds, since stage 0 exists.
            GameManager = gameManager;
            _baseItem = baseItem;
            StagesControllers = new List<ConstructionStageController>();
            ConstructionSquare = constSquare;

            CurrentMaxStage = -1;
            AddStage();

            SetCurrentStage(0);

            _maxHp = StrengthPoints;
        }

        /// <summary>
        /// Sends the whole square under JM_CreateFoundation; nothing happens offline.
        /// </summary>
        public void SendCreateInMPMessage()
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateFoundation", ConstructionSquare);
                var message = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                GameManager.MainMultiplayerController.SendReliableJsonMessage(message);
            }
        }

        public void EnableConstructionMode(bool enable)
        {
            ConstructionMode = enable;
            UpdateStageColliders();
        }

        public void UpdateStageColliders()
        {
            // Null entries are skipped, including stages already destroyed, under Unity's null
            // comparison.
            foreach (var stg in StagesControllers)
            {
                if (stg != null)
                {
                    stg.UpdateConstructionMode(ConstructionMode);
                }
            }
        }

        /// <summary>
        /// An index at or past the stage count is ignored, leaving CurrentStage unchanged.
        /// </summary>
        public void SetCurrentStage(int stage)
        {
            if (StagesControllers.Count > stage)
            {
                CurrentStage = stage;
            }
        }

        public void AddStage()
        {
            // With CurrentMaxStage 2 the new stage sits 8 units above the first. Handlers are
            // attached before Init, so the stage is wired before it joins the list.
            CurrentMaxStage++;

            var go = NGUITools.AddChild(gameObject, ConstrTargetsPrefab);
            var pos = go.transform.localPosition;
            pos.y += CurrentMaxStage * 4f;
            go.transform.localPosition = pos;

            var stageController = go.GetComponent<ConstructionStageController>();

            stageController.OnPartCreatedAction += OnConstructionPartCreated;
            stageController.OnPartDestroyedAction += OnConstructionPartDestroyed;

            stageController.Init(ConstructionSquare, CurrentMaxStage, this);
            StagesControllers.Add(stageController);
        }

        /// <summary>
        /// Offline this does nothing. Online it stamps the grid position and sends the message
        /// wrapped in a one-item list, as OnConstructionPartCreated also does.
        /// </summary>
        public void OnConstructionPartDestroyed(ConstrPartChangedMessage message)
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                message.PosX = ConstructionSquare.PosX;
                message.PosZ = ConstructionSquare.PosZ;

                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_DestroyConstructionPart", new List<ConstrPartChangedMessage>() { message });
                var mes = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                GameManager.MainMultiplayerController.SendReliableJsonMessage(mes);
            }
        }

        public void OnConstructionPartCreated(ConstrPartChangedMessage message)
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                message.PosX = ConstructionSquare.PosX;
                message.PosZ = ConstructionSquare.PosZ;

                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateConstructionPart", new List<ConstrPartChangedMessage>() { message });
                var mes = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                GameManager.MainMultiplayerController.SendReliableJsonMessage(mes);
            }
        }

        #endregion Public Methods

        #region IDestructibleThing implementation

        /// <summary>
        /// A Crowbar zeroes hit points and destroys at once. Any other item subtracts its
        /// DamagePoints: 100 hp and 30 damage leave 70, and destruction follows at 0 or below.
        /// </summary>
        public void Hit(ItemHolder item)
        {
            if (item.Item.Name == "Crowbar")
            {
                StrengthPoints = 0;
                SelfDestroy();
            }
            else
            {
                StrengthPoints -= item.Item.DamagePoints;
                if (StrengthPoints <= 0)
                {
                    SelfDestroy();
                }
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public void SelfDestroy()
        {
            // Stages destroy their parts first, each part refunding itself, before the
            // foundation's own refund.
            foreach (var stageCon in StagesControllers)
            {
                stageCon.FoundationDestroyed();
            }

            foreach (var recipeEntry in _baseItem.Recipe)
            {
                // The refund is 80% of each recipe amount, rounded down: 5 gives 4, 3 gives 2 and
                // 1 gives 0.
                var refund = new ItemHolder(recipeEntry.Key, Mathf.FloorToInt(recipeEntry.Value * 0.8f), 0);
                GameManager.WorldObjectsCreator.CreateWorldItem(refund, transform.position);
            }

            if (GameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_DestroyConstructions", new List<ConstructionSquare>() { ConstructionSquare });
                var message = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                GameManager.MainMultiplayerController.SendReliableJsonMessage(message);
            }

            // Marking the square destroyed makes PrepareToSave return false for it.
            ConstructionSquare.Destroy();
            if (OnDestroyAction != null)
                OnDestroyAction();

            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// Removes the stages and this object without refunds, network messages or OnDestroyAction,
        /// and without marking the square destroyed.
        /// </summary>
        public void Clear()
        {
            foreach (var stageCon in StagesControllers)
            {
                if (stageCon != null)
                    stageCon.Clear();
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        #endregion IDestructibleThing implementation
    }
}
