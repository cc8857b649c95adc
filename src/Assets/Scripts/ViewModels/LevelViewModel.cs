/*
 * Picks the next level chunk to spawn for a ride type, from pools that Load builds. Load reads
 * every stored part and registers it under each ride it supports, for its own level and every
 * level above it up to MaxLevel, so higher levels also pool the easier parts. GetLevelPart draws
 * at random from the pool for CurrentLevel, leaves out ride-carrying parts while rides are locked,
 * and avoids returning the previous part again. Load has to run before GetLevelPart, because the
 * per-ride dictionaries only exist after it.
 */
using Assets.IOToolkit.Collections;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.ViewModels
{
    public class LevelViewModel : GameViewModelBase
    {
		//Variables
        Dictionary<PlayerRideType, ListDictionary<int, LevelPart>> _parts = new Dictionary<PlayerRideType, ListDictionary<int, LevelPart>>();
        private readonly GameViewModel _gameViewModel;
        private readonly LevelPartStorage _levelPartStorage;
        private readonly PlayerController _playerController;
        /// <summary>
        /// Part returned by the last draw, shared by all ride types, so a part is not returned
        /// twice in a row.
        /// </summary>
        private LevelPart _lastPart;
		
        public const int MaxLevel = 5;
        #region CurrentLevel

        /// <summary>
        /// The <see cref="CurrentLevel" /> property's name.
        /// </summary>
        public const string CurrentLevelPropertyName = "CurrentLevel";

        private int _currentLevel = 0;

        /// <summary>
        /// Sets and gets the CurrentLevel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int CurrentLevel
        {
            get { return _currentLevel; }

            set { Set(ref _currentLevel, value, CurrentLevelPropertyName); }
        }
        #endregion
		//Methods
        public LevelViewModel(GameViewModel gameViewModel, LevelPartStorage levelPartStorage, PlayerController playerController)
        {
            _gameViewModel = gameViewModel;
            _levelPartStorage = levelPartStorage;
            _playerController = playerController;
        }
        public LevelPart GetLevelPart(PlayerRideType ride)
        {
            // Throws KeyNotFoundException if Load has not run, because ride keys are only added by
            // InitPartDict.
            ListDictionary<int, LevelPart> playerDictionary = _parts[ride];
            List<LevelPart> parts;
            if (playerDictionary.ContainsKey(_currentLevel))
            {
                parts = playerDictionary[_currentLevel];
            }
            else
            {   // if not available, use the parts of the previous level
                // Example: CurrentLevel 6 is above MaxLevel, so it has no entries and the level 5
                // list is used.
                parts = playerDictionary[_currentLevel - 1];
            }
            if (_playerController.HasRidesUnlocked)
            {
                return GetNextUniquePart(parts);
            }
            else
            {
                // The filter is lazy, so it reruns on each Random and Count call inside the draw
                // loop.
                return GetNextUniquePart(parts.Where(p => !p.HasRide));
            }
        }
		LevelPart GetNextUniquePart(IEnumerable<LevelPart> parts)
		{
			LevelPart part;
			// Draws again while the pick equals the previous part, unless only one candidate
			// exists; then the repeat is accepted.
			do
			{
				part = parts.Random();
			}
			while (part == _lastPart && parts.Count() > 1);

			// Stores the pick as the new _lastPart and returns it in one step.
			return _lastPart = part;
		}
        public void Load()
        {
            var allParts = _levelPartStorage.LoadAll().SelectMany(a => a);
            InitPartDict();
            foreach (var part in allParts)
            {
                // A part with null or empty SupportedRides counts as fitting every ride.
                PlayerRideType[] rides = part.SupportedRides ?? PlayRideTypeHelpers.Rides; // if noride has been set use all
                rides = rides.Length == 0 ? PlayRideTypeHelpers.Rides : rides;//if empty as well
                foreach (PlayerRideType ride in rides)
                {
                    // A level 2 part goes into levels 2, 3, 4 and 5; a part whose Level is above
                    // MaxLevel is added to no level.
                    for (int level = part.Level; level <= MaxLevel; level++)
                    {
                        _parts[ride].Add(level, part);
                    }
                }
            }
        }

        private void InitPartDict()
        {
            //for each ride, there is a dictionary, where a level has many parts. 
            //Level -> part
            foreach (PlayerRideType ride in Enum.GetValues(typeof(PlayerRideType)).Cast<PlayerRideType>())
            {
                _parts.Add(ride, new ListDictionary<int, LevelPart>());
            }
        }
    }
}
