/*
 * Keeps track of which power line each gas generator drives and which consumers sit on which line.
 * It also stores the total consumption per line. Init must run first, because it creates all three
 * collections. Generator events call UpdateLine and UpdateState, which power consumers on the
 * affected lines up or down. Consumer changes call RefreshConsumption, which rebuilds the per-line
 * totals and notifies OnConsumptionChangeAction.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class ElectricityManager : MonoBehaviour
    {
        public Action OnConsumptionChangeAction;
        private GameManager _gameManager;
        private Dictionary<GasGeneratorInteractive, int> _busyLines;
        private List<ElectricConsumerInteractive> _consumers;
        private Dictionary<int, int> _powerConsumptionOnLines;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _busyLines = new Dictionary<GasGeneratorInteractive, int>();
            _consumers = new List<ElectricConsumerInteractive>();
            _powerConsumptionOnLines = new Dictionary<int, int>();
        }

        public void AddGenerator(GasGeneratorInteractive gasGenerator, int line = -1)
        {
            gasGenerator.CurrentLineId = line >= 0 ? line : GetNextFreeLine(0);
            gasGenerator.OnLineChangeAction += UpdateLine;
            gasGenerator.OnStateChangeAction += UpdateState;
            _busyLines[gasGenerator] = gasGenerator.CurrentLineId;

        }

        /// <summary>
        /// The consumer takes the power of its line, and consumption is recomputed at once so
        /// listeners see the new totals.
        /// </summary>
        public void AddConsumer(ElectricConsumerInteractive electricConsumer, int line = -1)
        {
            _consumers.Add(electricConsumer);
            electricConsumer.OnLineChangeAction += UpdateConsumerLine;
            UpdateConsumerLine(electricConsumer);
            RefreshConsumption();
        }

        public void RemoveConsumer(ElectricConsumerInteractive electricConsumer)
        {
            _consumers.Remove(electricConsumer);
            // Recomputing drops the removed consumer's watts from its line total.
            RefreshConsumption();
        }

        public void UpdateLine(GasGeneratorInteractive gasGen)
        {
            // Power is cut on the generator's previous line before the new line is recorded. The
            // new line is only powered if the generator is working.
            TurnOnLine(_busyLines[gasGen], false);
            _busyLines[gasGen] = gasGen.CurrentLineId;
            if (gasGen.IsWorking)
            {
                TurnOnLine(gasGen.CurrentLineId);
            }
        }

        public void UpdateState(GasGeneratorInteractive gasGen)
        {
            // Uses the line stored in _busyLines, so UpdateLine must have recorded any line change
            // first.
            TurnOnLine(_busyLines[gasGen], gasGen.IsWorking);
        }

        /// <summary>
        /// The first generator found on the consumer's line decides its power. Consumption is
        /// recomputed on every path, so the line totals follow the consumer.
        /// </summary>
        public void UpdateConsumerLine(ElectricConsumerInteractive electrConsumer)
        {
            if ( _busyLines.ContainsValue(electrConsumer.CurrentLineId) ) 
            {
                foreach (var busyLine in _busyLines) 
                {
                    if (busyLine.Value == electrConsumer.CurrentLineId) 
                    {
                        if (busyLine.Key.IsWorking) 
                        {
                            electrConsumer.IsHavePower = true; RefreshConsumption(); return;
                        }
                        else 
                        {
                            electrConsumer.IsHavePower = false; RefreshConsumption(); return;
                        }
                    }
                }
            }
            // Reached only when no generator holds the consumer's line.
            electrConsumer.IsHavePower = false;
            RefreshConsumption();
        }

        /// <summary>
        /// Only changes IsHavePower. Consumption totals are not refreshed, because they depend on
        /// IsTurnedOn.
        /// </summary>
        public void TurnOnLine(int lineId, bool turnOn = true)
        {
            foreach (var electricConsumerInteractive in _consumers)
            {
                if (electricConsumerInteractive.CurrentLineId == lineId)
                {
                    electricConsumerInteractive.IsHavePower = turnOn;
                }
            }
        }

        /// <summary>
        /// The post-increment leaves testLineId equal to oldLineId, so the search starts at that
        /// line itself. It steps up or down, wrapping within 0..1000. For example, starting at 5
        /// going up with 5 and 6 busy, it returns 7. After 1000 steps it returns the line reached
        /// even if that line is busy.
        /// </summary>
        public int GetNextFreeLine(int oldLineId, bool up = true)
        {
            var testLineId = up ? oldLineId++ : oldLineId--;
            var i = 0;
            while (_busyLines.ContainsValue(testLineId) && i < 1000)
            {
                i++;
                if (up)
                {
                    testLineId++;
                }
                else
                {
                    testLineId--;
                }
                if (testLineId > 1000)
                {
                    testLineId = 0;
                }
                if (testLineId < 0)
                {
                    testLineId = 1000;
                }
            }
            return testLineId;
        }

        public void RefreshConsumption()
        {
            _powerConsumptionOnLines.Clear();
            foreach (var electricConsumerInteractive in _consumers)
            {
                if (electricConsumerInteractive.IsTurnedOn)
                {
                    int currentConsumption = 0;
                    if (_powerConsumptionOnLines.ContainsKey(electricConsumerInteractive.CurrentLineId))
                    {
                        currentConsumption = _powerConsumptionOnLines[electricConsumerInteractive.CurrentLineId];
                    }
                    _powerConsumptionOnLines[electricConsumerInteractive.CurrentLineId] = currentConsumption + electricConsumerInteractive.PowerConsInWatts;
                }
            }
            if (OnConsumptionChangeAction != null)
            {
                OnConsumptionChangeAction();
            }

        }

        public int GetConsumptionOnLine(int powerLineId)
        {
            // Lines with no turned-on consumers report 0.
            if (_powerConsumptionOnLines.ContainsKey(powerLineId))
            {
                return _powerConsumptionOnLines[powerLineId];
            }
            return 0;
        }
    }
}
