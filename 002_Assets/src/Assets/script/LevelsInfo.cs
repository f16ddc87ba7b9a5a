/*
 * Keeps every location's and level's progress (lock, completion, stars, best score, hint triggers,
 * movie flag) in memory, loads it from PlayerPrefs when constructed and writes it back in
 * SaveLevels. Locations are keyed by name in two dictionaries, and a parallel list fixes their
 * 1-based order, which the number-based overloads and the next-level/next-location navigation rely
 * on. The constructor registers locations and their levels, attaches tips, unlocks the first
 * level, then numbers the non-movie levels. Most accessors take a location name and a 1-based
 * level number and fall back to a default when the location is unknown or the level lies past the
 * end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/*
 		Хранит информацию обо всех уровнях. Информацию о локациях и уровнях: статус (открыт/закрыт).
 */

[System.Serializable ]
public class LocationInfoStruct
{
	/// <summary>
	/// Best score for the whole location; it is loaded from and saved to the location's
	/// "totalScore" key, not the game-wide one.
	/// </summary>
	public uint scoreBest;
	public string nameLeaderboard;
	/// <summary>
	/// Copied from the constructor arguments on every AddLocation call and never persisted; the
	/// built-in locations use 0, 40, 80 and 120.
	/// </summary>
	public int starsToUnlock;
	/// <summary>
	/// Persisted as 0/1 under "&lt;prefix&gt;/&lt;location&gt;/animated"; AddLocation reloads it
	/// from PlayerPrefs, overwriting the in-memory value.
	/// </summary>
	public bool animated;
}

/// <summary>
/// Progress for one level; its position in the location's list plus one is the 1-based level number
/// that every accessor uses.
/// </summary>
[System.Serializable]
public class LevelInfoStruct
{
	public bool isLock;
	public bool isComplete;
	public bool isMovie;
	public uint star;	
	public uint scoreBest;
	/// <summary>
	/// Keyed by trigger string; AddTips uses Dictionary.Add, so registering the same trigger twice
	/// on one level throws.
	/// </summary>
	public Dictionary<string, LevelInfoStructTi> tips;
	/// <summary>
	/// Display number that skips movie levels; it is 0 until InitMovie assigns it, and movie levels
	/// keep 0.
	/// </summary>
	public uint numberLevel;
	
	
	public LevelInfoStruct(bool isLock, uint star, uint scoreBest, bool isComplete, bool isMovie)
	{
		this.isLock = isLock;
		this.star = star;
		this.scoreBest = scoreBest;
		// Each level gets its own empty dictionary, so tips added to one level never appear on
		// another.
		this.tips = new Dictionary<string, LevelInfoStructTi>();
		this.isMovie = isMovie;
		this.isComplete = isComplete;
		this.numberLevel = 0;
	}
}

/// <summary>
/// Pair stored per hint trigger; AddTips fills it with its tips and arrow arguments in that order.
/// </summary>
[System.Serializable]
public class LevelInfoStructTi
{
	public int tips;
	public int arrow;
		
	public LevelInfoStructTi (int tips, int arrow)
	{
		this.tips = tips;
		this.arrow = arrow;
	}
}


/// <summary>
/// Location and level registry whose state is only persisted when SaveLevels runs, except that
/// UnlockAllLevel saves on its own.
/// </summary>
[System.Serializable ]
public class LevelsInfo
{
	/// <summary>
	/// Level lists per location name; _levelsIndex and _levels always get a location together in
	/// AddLocation, so their counts match.
	/// </summary>
	private Dictionary<string, List<LevelInfoStruct>> _levels;	
	private Dictionary<string, LocationInfoStruct> _locations;
	/// <summary>
	/// Insertion order of locations; entry i is location number i+1, used by
	/// GetNameLocationByNumber and GetNumberLocationByName.
	/// </summary>
	private List <string> _levelsIndex;//Для порядкового номера для Dictionary<string, List<LevelInfoStruct>>
	/// <summary>
	/// Prefix of every PlayerPrefs key read or written here, so instances built with different
	/// prefixes keep separate saves.
	/// </summary>
	private string _nameKeySaveState; 
	
	private uint _totalScore;
	
	private static void print(object message)
	{
		// Writes to System.Console; it is used for the error messages in GetNameLocationByNumber
		// and the navigation methods.
		System.Console.WriteLine(message);
	}
	
	/// <summary>
	/// Defaults to GAME_CENTER, which takes the same branch as the other listed networks and
	/// registers the standard locations.
	/// </summary>
	public LevelsInfo (string nameKeySaveState):this(nameKeySaveState, GamingNetwork.GAME_CENTER)
	{
	}
	
	public LevelsInfo (string nameKeySaveState, GamingNetwork gamingNetwork)
	{
		this._nameKeySaveState = nameKeySaveState;
		this._levels = new Dictionary<string, List<LevelInfoStruct>> ();
		this._levelsIndex = new List<string>();
		this._locations = new Dictionary<string, LocationInfoStruct>();
		
		// Only the three listed networks register locations; with any other value no location
		// exists, so the later SetLock and SetLocationAnimated calls find no name and do nothing.
		switch(gamingNetwork)
		{
		case GamingNetwork.SOCIAL_POINT:
		case GamingNetwork.GAME_CENTER:
		case GamingNetwork.GAME_CENTER_2:
			// Order matters: each call appends to _levelsIndex, so Forest glade is location 1,
			// Chickyard 2, Pond 3 and Frozen 4; scene names built in AddInfoLvl depend on these
			// numbers.
			AddInfoLvl("Forest glade", 21, AchiManager.location1LeaderboardId, 0);
			AddInfoLvl("Chickyard", 21, AchiManager.location2LeaderboardId, 40);
			AddInfoLvl("Pond", 21, AchiManager.location3LeaderboardId, 80);
			if (AppManager.winterEnable)
				AddInfoLvl("Frozen", 21, AchiManager.location4LeaderboardId, 120);
			break;
		}
		
		//2-й, -------------Информация о подсказках.--------------
		AddTips ("Forest glade", 1, 0, "0", 0);
		
		// Tips must be added after AddInfoLvl has created the levels, since AddTips silently drops
		// entries for unknown locations or levels past the end.
		AddTips ("Forest glade", 1, 1, "0A", 0);
		AddTips ("Forest glade", 1, 2, "0T", 0);
		AddTips ("Forest glade", 1, 3, "0J", 0);
		AddTips ("Forest glade", 2, 4, "0AJ", 0);
		AddTips ("Forest glade", 2, 5, "1AJ", 0);
		AddTips ("Forest glade", 2, 6, "0T", 0);

		AddTips ("Forest glade", 4, 7, "0", 0);

		AddTips ("Forest glade", 5, 8, "0", 0);
		AddTips ("Forest glade", 5, 9, "0T", 0);

		AddTips ("Forest glade", 7, 10, "0AJ", 0);

		AddTips ("Forest glade", 8, 11, "0AJ", 0);
		AddTips ("Forest glade", 8, 12, "0T", 0);

		AddTips ("Forest glade", 10, 13, "0", 0);

		AddTips ("Forest glade", 18, 14, "0", 0);
		
		AddTips ("Chickyard", 1, 15, "0", 0);
		AddTips ("Chickyard", 5, 16, "0", 0);

		AddTips ("Pond", 1, 17, "0", 0);
		AddTips ("Pond", 2, 18, "0", 0);

		
		//3-й, -------------Первоначальное запирание уровней.--------------
		SetLock(GetNameLocationByNumber(1), 1, false);	

		// The first level and the first location's animated flag are forced on at every
		// construction, whatever PlayerPrefs held; they are written back only when SaveLevels
		// runs.
		SetLocationAnimated(GetNameLocationByNumber(1), true);
		
		// Runs after all levels exist so every level receives its display number.
		InitMovie();
		
		// The game-wide total is kept under "<prefix>/Game/totalScore", separate from the
		// per-location scores.
		string keyTotalScore = _nameKeySaveState+"/Game/totalScore";	
		if (PlayerPrefs.HasKey(keyTotalScore)) {				
			_totalScore = (uint)PlayerPrefs.GetInt(keyTotalScore);			
		} else {
			_totalScore = 0;	
		}	
		
	}
	
	/// <summary>
	/// Renumbers each location from 1, skipping movie levels: flags [normal, movie, normal] give
	/// numberLevel 1, 0, 2. AddInfoLvl creates every level with isMovie false, and this runs only
	/// from the constructor, so a later SetIsMovie does not renumber.
	/// </summary>
	private void InitMovie()
	{
		uint lastLevel = 0;
		
		IDictionaryEnumerator enu = _levels.GetEnumerator();
		while (enu.MoveNext())
		{
			// Dictionary<,>.Enumerator yields boxed KeyValuePair items through the non-generic
			// IDictionaryEnumerator, hence the cast.
			KeyValuePair<string, List<LevelInfoStruct>> location = (KeyValuePair<string, List<LevelInfoStruct>>)enu.Current;
			
			// The counter restarts per location, so numbering never continues across locations.
			lastLevel = 0;
			for (int i = 0; i < location.Value.Count; i++) 
			{
				LevelInfoStruct level = location.Value[i];
				if (level.isMovie)
				{
					level.numberLevel = 0;
				} else
				{
					lastLevel++;
					level.numberLevel = lastLevel;
				}
			} 
		}
	}
	
	/// <summary>
	/// Registers one location and appends levelCount levels, each starting from locked, incomplete,
	/// zero stars and zero score, then overridden by any values saved under that location's keys.
	/// </summary>
	private void AddInfoLvl(string nameLocation, int levelCount, string nameLeaderboard, int starsToUnlock)
	{
		string keyTemp;		
		uint star;
		uint scoreBest;
		bool isLock;
		bool isComplete;
		uint lastLevel = 0;
			
		AddLocation(nameLocation, nameLeaderboard, starsToUnlock);
			
		// Reads the key SaveLevels writes for the location's scoreBest, so saved location scores
		// survive a restart.
		keyTemp = _nameKeySaveState + "/" + nameLocation + "/totalScore";	
		if (PlayerPrefs.HasKey(keyTemp)) {				
			_locations[nameLocation].scoreBest = (uint)PlayerPrefs.GetInt(keyTemp);			
		} else {
			_locations[nameLocation].scoreBest = 0;	
		}
			
		for (int i = 0; i < levelCount; i++) 
		{
			star = 0;
			isLock = true;
			isComplete = false;			
			scoreBest = 0; 

			// Level keys use the 1-based number: the third level of Pond reads
			// "<prefix>/Pond/Level_3/isLock" and similar.
			keyTemp = _nameKeySaveState + "/" + nameLocation + "/Level" +"_"+(i+1)+"/";

			if( PlayerPrefs.HasKey( keyTemp+"isComplete")) {				
				isComplete = PlayerPrefs.GetInt(keyTemp+"isComplete") == 1 ? true : false;			
			}
			if( PlayerPrefs.HasKey( keyTemp+"isLock")) {				
				isLock = PlayerPrefs.GetInt(keyTemp+"isLock") == 1 ? true : false;			
			}
			if (PlayerPrefs.HasKey( keyTemp+"star")) {				
				star = (uint)PlayerPrefs.GetInt(keyTemp+"star");			
			}
			if (PlayerPrefs.HasKey( keyTemp+"scoreBest")) {				
				scoreBest = (uint)PlayerPrefs.GetInt(keyTemp+"scoreBest");			
			}
			// A level saved as unlocked is locked again if its scene "Level_<location
			// number>_<level number>" cannot be loaded; for example, Chickyard level 3 needs
			// "Level_2_3".
			if( !isLock) {
				isLock = !Application.CanStreamedLevelBeLoaded("Level_"+GetNumberLocationByName(nameLocation)+"_"+(i+1));
			}
			
				// Levels are appended in loop order, so list index i holds level i+1.
				AddLevel(nameLocation, new LevelInfoStruct(isLock, star, scoreBest, isComplete, false));
		}
	}
	
	//----------------------------------Добавление информации-----------------------------------------
	public virtual void AddLocation(string nameLocation, string nameLeaderboard, int starsToUnlock)
	{
		// A repeated call for the same name does not add a second entry, so location numbering
		// stays stable; only the leaderboard, star requirement and animated flag are reapplied.
		if (!_levels.ContainsKey(nameLocation)) {
			_levels.Add(nameLocation, new List<LevelInfoStruct>());
			_levelsIndex.Add(nameLocation);
		}
		
		if (!_locations.ContainsKey(nameLocation)) {
			_locations.Add(nameLocation, new LocationInfoStruct());
		}
		
		_locations[nameLocation].nameLeaderboard = nameLeaderboard;
		_locations[nameLocation].starsToUnlock = starsToUnlock;
		
		
		bool animated = false;
		string keyTemp = _nameKeySaveState + "/" + nameLocation + "/animated";
		if( PlayerPrefs.HasKey( keyTemp)) {
			animated = (PlayerPrefs.GetInt(keyTemp) == 1 ? true:false);			
		}
		_locations[nameLocation].animated = animated;
	}
	
	/// <summary>
	/// Levels for an unregistered location are dropped without error.
	/// </summary>
	public virtual void AddLevel(string nameLocation, LevelInfoStruct info)
	{
		if (_levels.ContainsKey(nameLocation)) {
			_levels[nameLocation].Add(info);
		} 
	}
	
	
	//--------------------------------Проверка - открыта ли локация------------------------------------------
	public virtual bool IsLockLocation(string nameLocation)
	{
		//return true if the level is locked and false if level is unlocked
		return !(_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count>0
				&& _levels[nameLocation][0].isLock == false);
	}
	
	
	
	//--------------------------------Определяет порядковый номер локации по ее названию------------------------------------------
	public virtual uint GetNumberLocationByName(string nameLocation) 
	{
		// Linear scan of the insertion order; returns the 1-based position, or 0 when the name is
		// unknown.
		if (_levels.ContainsKey(nameLocation)) {				
			for (int i = 0; i < _levelsIndex.Count; i++) {
				if (_levelsIndex[i] == nameLocation) {
					return (uint)(i+1);
				}
			}
		}
		return 0;
	}	
	
	
	//----------------------------Набранное очков за уровень, сумма------------------------------
	public virtual uint GetTotalScore ()
	{
		// In-memory value only; SetTotalScore changes it, but nothing is stored until SaveLevels.
		return _totalScore;
	}	
	
	public virtual void SetTotalScore (uint score)
	{
		_totalScore = score;
	}
	
	
	
	
	//--------------------------------Вернуть имя локации по номеру ее------------------------------------------
	public virtual string GetNameLocationByNumber(uint indexLocation)
	{
		// Number 1 maps to the first registered location; 0 or a number past the count makes the
		// list indexer throw, which is caught and logged before string.Empty is returned.
		try
		{
			return _levelsIndex[(int)indexLocation-1];
		}
		catch(Exception e)
		{
			print(e.StackTrace + " ||| " + e + " ||| ind: " + indexLocation);
		}
		
		return string.Empty;
	}
	
	
	//--------------------------------Проверка - открыт ли уровень------------------------------------------
	public virtual bool IsLockLevel(string nameLocation, uint numLevel) 
	{
		//return true if the level is locked and false if level is unlocked
		return !(_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel
			 	&& _levels[nameLocation][(int)numLevel-1].isLock == false);
	}
	
	
	
	
	//--------------------------------Звезды----------------------------------------------------
	public virtual uint GetStarCount(string nameLocation, uint numLevel) 
	{
		// The Count >= numLevel test bounds the upper end only; a level past the end or an unknown
		// location gives 0 stars.
		return (
			(_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel)? _levels[nameLocation][(int)numLevel-1].star : 0);
	} 
	
	/// <summary>
	/// Like the other setters here, it ignores unknown locations and levels past the end without
	/// reporting anything.
	/// </summary>
	public virtual void SetStarCount(string nameLocation, uint numLevel, uint starNum) 
	{
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].star = starNum;			
		}
	}
	
	
	
	//---------------------------Лучший результат на уровне--------------------------------
	public virtual uint GetScoreBest(string nameLocation, uint numLevel)
	{
		return (
			(_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel)? _levels[nameLocation][(int)numLevel-1].scoreBest : 0 );
	} 
	
	public virtual void SetScoreBest(string nameLocation, uint numLevel, uint scoreNum)
	{
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].scoreBest = scoreNum;			
		}
	}
	
	
	
	
	
	//-------------------------------Закрытие/открытие уровня-----------------------------------------
	public virtual void SetLock(string nameLocation, uint numLevel, bool isLock) 
	{
		// Changes only memory; SaveLevels must run for the lock state to persist.
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].isLock = isLock;			
		}
	}
	
	
	//-------------------------------Установка, пройден это уровень или нет---------------------------
	public virtual void CompleteLevel(string nameLocation, uint numLevel) 
	{
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].isComplete= true;			
		}
	}
	
	
	//--------------------------Проверка - пройден ли уровень-------------------------------------------
	public virtual bool IsCompleteLevel(string nameLocation, uint numLevel) 
	{
		return ( _levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel
					&& _levels[nameLocation][(int)numLevel-1].isComplete == true );
	}
	
	
	//-------------------------------Установка - является ли уровень ролик------------------------------
	public virtual void SetIsMovie(string nameLocation, uint numLevel, bool isMovie) 
	{
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].isMovie =isMovie;			
		}
	}	
	
	
	
	
	
	//--------------------------------Работа с подсказками------------------------------------------
	public virtual void AddTips(string nameLocation, uint numLevel, int tips, string trigger, int arrow) 
	{
		// Adds one trigger to a level's tips; a trigger already present on that level makes
		// Dictionary.Add throw.
		if (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel) {
			_levels[nameLocation][(int)numLevel-1].tips.Add(trigger, new LevelInfoStructTi(tips, arrow));
		}
	}
	
	public virtual  bool IsMovie(string nameLocation, uint numLevel)
	{
		return (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel
					&& _levels[nameLocation][(int)numLevel-1].isMovie == true);
	}
	
	/// <summary>
	/// Resolves both the location name and the tip through the object returned by
	/// Managers.GetApp(), not through this instance's dictionaries.
	/// </summary>
	public virtual LevelInfoStructTi GetTips(uint numLocation, uint numLevel, string trigger)
	{
		return Managers.GetApp().GetTips(Managers.GetApp().GetNameLocationByNumber(numLocation), numLevel, trigger);
	} 
	
	public virtual LevelInfoStructTi GetTips(string nameLocation, uint numLevel, string trigger) 
	{
		// Returns the stored entry itself, or null when the location, the level or the trigger is
		// unknown.
		return (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel
					&& _levels[nameLocation][(int)numLevel-1].tips.ContainsKey(trigger ) == true)  ? _levels[nameLocation][(int)numLevel-1].tips[trigger ] : null;
	}
	
	public virtual Dictionary<string, LevelInfoStructTi> GetTips(string nameLocation, uint numLevel)
	{
		// Returns the level's live dictionary, so a caller's changes alter the stored tips.
		return (_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel)  ? _levels[nameLocation][(int)numLevel-1].tips : null;
	}
	
	//--------------------------------Номер уровня без учета роликов------------------------------------------
	public virtual uint GetNumberLevel(string nameLocation, uint numLevel)
	{
		// Unlike the other accessors, it also rejects 0, returning 0 instead of indexing position
		// -1.
		return (
			(_levels.ContainsKey(nameLocation) 
				&& _levels[nameLocation].Count >= numLevel && numLevel >= 1) ? _levels[nameLocation][(int)numLevel-1].numberLevel : 0);
	}
	
	
	//--------------------------------Вернуть колличество локаций------------------------------------------	
	public virtual uint GetCountLocation()
	{
		// Equals the number of entries in _levelsIndex because AddLocation adds to both together.
		return (uint)_levels.Count;
	}
	
	
	//--------------------------------Вернуть колличество уровней на определенной локации------------------------------------------	
	public virtual uint CountLevel(string nameLocation)
	{
		return (uint)((_levels.ContainsKey(nameLocation)) ? _levels[nameLocation].Count : 0);
	}
	
	
	//--------------------------------------Вернуть имя лидерборда из поля LocationInfoStruct------------------------
	public virtual string GetNameLeaderboard(uint indexLocation)
	{
		return GetNameLeaderboard(GetNameLocationByNumber(indexLocation));
	}
	
	public virtual string GetNameLeaderboard(string nameLocation)
	{		
		return _locations.ContainsKey(nameLocation) ? _locations[nameLocation].nameLeaderboard : string.Empty;
	}
	
	
	/// <summary>
	/// Unlocks every level of every location and, unlike the other setters, persists at once
	/// through SaveLevels.
	/// </summary>
	public virtual void UnlockAllLevel()
	{
		List<LevelInfoStruct> infoLevel;
		for (int i = 0; i < _levelsIndex.Count; i++) 
		{
			infoLevel = _levels[_levelsIndex[i]];
			for (int j = 0; j < infoLevel.Count; j++) {
				infoLevel[j].isLock = false;
			}
		}
					
		SaveLevels();
	}
	
	//--------------------------------------Проверка - закончились ли уровни------------------------	
	public virtual bool IsEndLevels(uint numLocation, uint numLevel)
	{
		// True when numLocation is the last location and numLevel is at or past its level count,
		// or numLocation is beyond the last; with three locations of 21 levels, (3,21) and (4,1)
		// give true, (3,20) gives false.
		if ((numLocation == _levelsIndex.Count
			&& numLevel >= _levels[_levelsIndex[(int)numLocation-1]].Count) 
			||	numLocation > _levelsIndex.Count) {
			return true;
		} else{
			return false;		
		}
	}
	
	//--------------------------------------Проверка - закончились ли уровни для определенной локации------------------------	
	public virtual bool IsEndLocationLevels(uint numLocation, uint numLevel)
	{
		// True only when numLevel equals the location's level count exactly; with 21 levels,
		// (1,21) is true but (1,22) is false.
		return (CountLevel(GetNameLocationByNumber(numLocation)) == numLevel) ? true : false;		
	}
	
	//--------------------------------Вернуть следующий номер по очереди для уровня------------------------------------------
	public virtual uint GetNextLevelNum(uint numLocation, uint numLevel)
	{	
		string nameLocation;
		
		try
		{
			// Converts both arguments to 0-based; in the default unchecked context 0 wraps to
			// uint.MaxValue, which the range check below rejects.
			numLocation--;
			numLevel--;
		}catch(Exception e) {
			print(e.Message + ": Cкорее всего уровень был запушен напрямую через редактор, минуя главное меню. Часть функций не будет выполняться.");
			return 0;
		}
		
		nameLocation = null;
			
		// The uint value is never below 0, so the upper-bound comparison does the range check.
		if (numLocation < 0 || numLocation > _levelsIndex.Count - 1) {
			return 0; //индекс локации вне диапазона
		}
			
		nameLocation = _levelsIndex[(int)numLocation];
			
		if (_levels.ContainsKey(nameLocation))
		{	
			// Back to the 1-based current level; if it is below the count the next level is in
			// this location, so (1,5) with 21 levels returns 6.
			numLevel++;
			
			if (numLevel < _levels[nameLocation].Count) 
			{			
				return numLevel+1; //уровень внутри локации				
			} else {
				
				// The current level was the last, so the answer is level 1 of the next location if
				// there is one, otherwise 0; (1,21) returns 1 while (3,21) with three locations
				// returns 0.
				numLocation++;
				
				if (numLocation < _levelsIndex.Count) 
				{
					nameLocation = _levelsIndex[(int)numLocation];
					
					if (_levels.ContainsKey(nameLocation)) 
					{																		
						return 1; //следующая локация, первый уровень
					} else
					{
						print("Нет больше локаций");
						return 0;
					}
				}
				else return 0;
			}
		} else {
			return 0;
		}	
	}	
	

	//--------------------------------Вернуть следующую локацию по очереди------------------------------------------
	public virtual uint GetNextLocationNum(uint numLocation, uint numLevel)
	{
		try
		{
			numLocation--;
			numLevel--;
		}catch(Exception e) {
			print(e.Message + ": Cкорее всего уровень был запушен напрямую через редактор, минуя главное меню. Часть функций не будет выполняться.");
			return 0;
		}
		
		if (numLocation < 0 || numLocation > _levelsIndex.Count-1) {
			return 0; //индекс локации вне диапазона
		}
		
		string nameLocation = _levelsIndex[(int)numLocation];//Качаем имя локации (находится ли чо-нить тут? сверим ниже)
		
		if (_levels.ContainsKey(nameLocation)) 
		{								
			// A result above 1 means the next level is in the same location, since a move to a new
			// location always yields 1; (2,5) with 21 levels returns 2.
			if (GetNextLevelNum(numLocation + 1, numLevel + 1) > 1) {
				return numLocation + 1;//следующий уровень находится в текущей локации
			}
			
			
			// Otherwise the next level starts a new location: (1,21) returns 2, and the last
			// location's final level returns 0.
			numLocation++;//уходим на новую локацию
			
			if (numLocation < _levelsIndex.Count) 
			{
				nameLocation = _levelsIndex[(int)numLocation];
				
				if (_levels.ContainsKey(nameLocation)) 
				{																		
					return numLocation + 1; //следующая локация, первый уровень
				} 
			}
			
		} else {
			print("Нет текущей локации");
		}
		return 0; 
	}	


	//-------------------------------------------Сохранение игры-------------------------
	public virtual void SaveLevels()
	{
		List<LevelInfoStruct> infoLevel = null;
		
		string keyTotalScore = null;		
		string keyTemp = null;
		string baseKey = null;
		
		for (int i = 0; i < _levelsIndex.Count; i++) 
		{
			infoLevel = _levels[_levelsIndex[i]];		
			
			baseKey = _nameKeySaveState + "/" + _levelsIndex[i] + "/";
			// Writes each location's best score, animated flag and every level's four progress
			// values under the same keys the constructor reads; tips, movie flags, star
			// requirements and leaderboard names are not written.
			PlayerPrefs.SetInt(baseKey+"totalScore", (int)_locations[_levelsIndex[i]].scoreBest);
			PlayerPrefs.SetInt(baseKey+"animated", (_locations[_levelsIndex[i]].animated != true) ? 0 : 1);
			
			for (int j = 0; j < infoLevel.Count; j++) {
				keyTemp = _nameKeySaveState + "/" + _levelsIndex[i] + "/Level" +"_"+(j+1)+"/";	
				
				// Booleans are stored as 1 for true and 0 for false, matching the == 1 tests used
				// when loading.
				PlayerPrefs.SetInt(keyTemp+"isComplete", 	(!infoLevel[j].isComplete 	? 0 : 1));
				PlayerPrefs.SetInt(keyTemp+"isLock", 		(!infoLevel[j].isLock 		? 0 : 1));					
				PlayerPrefs.SetInt(keyTemp+"star", 			(int)infoLevel[j].star);						
				PlayerPrefs.SetInt(keyTemp+"scoreBest", 	(int)infoLevel[j].scoreBest);				
			}
		}
		
		keyTotalScore = _nameKeySaveState + "/Game/totalScore";
		PlayerPrefs.SetInt(keyTotalScore, (int)_totalScore);
	}
	
	
	//---------------Сброс игры-------------------------------------------
	public virtual void ClearAll()
	{		
		// Resets progress in memory only and leaves animated flags untouched; SaveLevels must run
		// to overwrite the stored values.
		List<LevelInfoStruct> infoLevel = null;
		
		for (int i = 0; i < _levelsIndex.Count; i++) 
		{
			infoLevel = _levels[_levelsIndex[i]];
			_locations[_levelsIndex[i]].scoreBest = 0;
			for (int j = 0; j < infoLevel.Count; j++) {
				infoLevel[j].isLock = true;
				infoLevel[j].isComplete = false;
				infoLevel[j].star = 0;	
				infoLevel[j].scoreBest = 0;
			}
		}
		_totalScore = 0;
		
		// Keeps the first level of the first location playable after the reset, matching the
		// unlock done by the constructor.
		_levels[_levelsIndex[0]][0].isLock = false;//первый уровень всегда открыт
	}

	
	//---------------Вернуть ссылку на словарь  для дальнецйшей работы с ним-------------------------------------------
	public virtual Dictionary<string, LocationInfoStruct> GetLocations()
	{
		// Returns the live dictionary, so changes made through it alter this instance's state
		// directly.
		return this._locations;
	}
	
	public virtual LocationInfoStruct GetLocation(string name)
	{
		return _locations.ContainsKey(name) ? _locations[name] : null;
	}
	
	public virtual LocationInfoStruct GetLocation(int index)
	{
		// Takes the same 1-based location number as GetNameLocationByNumber; a number out of range
		// yields null.
		string name = GetNameLocationByNumber((uint)index);
		return _locations.ContainsKey(name) ? _locations[name] : null;
	}
	
	
	//---------------Вернуть звезды---------------------------
	public virtual int GetLocationStarsToUnlock(string nameLocation)
	{
		return _locations.ContainsKey(nameLocation) ? _locations[nameLocation].starsToUnlock : 0;
	}
	
	public virtual int GetLocationStarsToUnlock(int indexLocation)
	{
		return GetLocationStarsToUnlock( GetNameLocationByNumber((uint)indexLocation));
	}	
	
	
	//---------------Вернуть и установить очки для локации---------------------------
	public virtual uint GetLocationScoreBest(string nameLocation)
	{
		return _locations.ContainsKey(nameLocation) ? _locations[nameLocation].scoreBest : 0;
	}
	
	public virtual uint GetLocationScoreBest(uint indexLocation)
	{
		return GetLocationScoreBest(GetNameLocationByNumber(indexLocation));
	}
	
	public virtual void  SetLocationScoreBest(string nameLocation, uint scoreBest)
	{
		if (_locations.ContainsKey(nameLocation)) {
			_locations[nameLocation].scoreBest = scoreBest;
		}
	}
		
	public virtual void  SetLocationScoreBest(uint indexLocation, uint scoreBest)
	{
		SetLocationScoreBest( GetNameLocationByNumber(indexLocation), scoreBest);
	}
	
	
	//---------------Установка/Получения анимированности локции------------------------------------
	public virtual void  SetLocationAnimated(string nameLocation, bool animated)
	{
		if (_locations.ContainsKey(nameLocation)) {
			_locations[nameLocation].animated = animated;
		}
	}
	
	public virtual void  SetLocationAnimated(uint indexLocation, bool animated)
	{
		SetLocationAnimated( GetNameLocationByNumber(indexLocation), animated);
	}
	
	public virtual bool GetLocationAnimated(string nameLocation)
	{
		return _locations.ContainsKey(nameLocation) ? _locations[nameLocation].animated : false;
	}
	
	public virtual bool GetLocationAnimated(uint indexLocation)
	{
		return GetLocationAnimated(GetNameLocationByNumber(indexLocation));
	}
	
	
	//---------------Возвращает информацию о всех локациях и уровнях-------------------------------------------
	public virtual Dictionary<string, List<LevelInfoStruct>> GetLevels()
	{
		// Returns the live dictionary, so edits to the lists or their entries alter the progress
		// that SaveLevels writes.
		return this._levels;
	}
	
}
