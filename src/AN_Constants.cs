/*
 * Defines enums and one class of string constants; no code runs here. Each enum fixes a set of
 * names and, where they are assigned, their integer values. Code that casts raw integers into
 * these enums depends on those numbers staying the same. Adding, removing or reordering a member
 * that has no explicit value shifts the number of every later member in that enum.
 */
using UnityEngine;


/// <summary>
/// Values match Android's Activity result codes (RESULT_OK is -1, RESULT_CANCELED 0,
/// RESULT_FIRST_USER 1), so an int result code casts straight to the matching member.
/// </summary>
public enum AdroidActivityResultCodes  {
	RESULT_OK = -1,                  
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

/// <summary>
/// Explicit values 0 to 3 keep the order fixed; a zero-filled field reads as STATE_UNCONFIGURED.
/// </summary>
public enum GPConnectionState {
	
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}


/// <summary>
/// Numbered the opposite way to GPCollectionType, where GLOBAL is 0 and FRIENDS is 1, so converting
/// between the two by integer cast swaps them; map by name instead.
/// </summary>
public enum GK_CollectionType {
	GLOBAL   = 1,
	FRIENDS  = 0 
}

/// <summary>
/// Declared from largest to smallest, but the explicit values give TODAY 0, WEEK 1 and ALL_TIME 2,
/// the same numbers as GPBoardTimeSpan.
/// </summary>
public enum GK_TimeSpan  {
	ALL_TIME = 2,
	WEEK =  1,
	TODAY = 0
}

public enum GK_PhotoSize{
	GKPhotoSizeSmall,	
	GKPhotoSizeNormal
}

public enum GK_PlayerConnectionState {
	Unknown,
	Connected,
	Disconnected
}


public enum GK_MatchType {
	TurnBased,
	RealTime
}

public enum GK_MatchSendDataMode {
	RELIABLE,
	UNRELIABLE
}

/// <summary>
/// Implicit values follow declaration order, None 0 through Fourth 9, so inserting a member
/// renumbers all later ones.
/// </summary>
public enum GK_TurnBasedMatchOutcome {
	
	None,
	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth
}

public enum GK_TurnBasedMatchStatus {
	Unknown,
	Open,
	Ended,
	Matching
}
	
public enum GK_InviteRecipientResponse {

	Accepted,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer
}


public enum GK_TurnBasedParticipantStatus  {

	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
	
}







/* GOOGLE PLAY CONSTATNTS */


public enum GPGameRequestType  {
	/// <summary>
	/// No member is 0, so default(GPGameRequestType) or an unassigned field is not a named type;
	/// the two named values are 1 and 2.
	/// </summary>
	TYPE_GIFT = 1,    
	TYPE_WISH = 2   
}

/// <summary>
/// Values rise with severity, VERBOSE 0 to ERROR 3, so a level can be compared numerically against
/// a threshold.
/// </summary>
public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1,   
	WARNING = 2,
	ERROR = 3
}


/// <summary>
/// Compile-time const strings are copied into every assembly that reads them, so changing one needs
/// those assemblies rebuilt. Each dream from 1 to 12, and the bonus dream, has both a __normal and
/// a __hard leaderboard entry. The entries are unsorted, so find them by name.
/// </summary>
public static class GPGConstants  {
	
	public const string leaderboard_dream_bonus__normal = "PLACEHOLDER_LEADERBOARD_DREAM_BONUS_NORMAL";
	
	public const string leaderboard_dream_2__hard = "PLACEHOLDER_LEADERBOARD_DREAM_2_HARD";
	
	public const string achievement_famous = "PLACEHOLDER_ACHIEVEMENT_FAMOUS";
	
	public const string leaderboard_dream_8__normal = "PLACEHOLDER_LEADERBOARD_DREAM_8_NORMAL";
	
	public const string leaderboard_dream_12__hard = "PLACEHOLDER_LEADERBOARD_DREAM_12_HARD";
	
	public const string leaderboard_dream_3__normal = "PLACEHOLDER_LEADERBOARD_DREAM_3_NORMAL";
	
	public const string achievement_sweetest_perfection = "PLACEHOLDER_ACHIEVEMENT_SWEETEST_PERFECTION";
	
	public const string achievement_pinch_of_stars = "PLACEHOLDER_ACHIEVEMENT_PINCH_OF_STARS";
	
	public const string leaderboard_dream_10__normal = "PLACEHOLDER_LEADERBOARD_DREAM_10_NORMAL";
	
	public const string achievement_woooops = "PLACEHOLDER_ACHIEVEMENT_WOOOOPS";
	
	public const string leaderboard_dream_8__hard = "PLACEHOLDER_LEADERBOARD_DREAM_8_HARD";
	
	public const string leaderboard_dream_5__hard = "PLACEHOLDER_LEADERBOARD_DREAM_5_HARD";
	
	public const string leaderboard_dream_7__normal = "PLACEHOLDER_LEADERBOARD_DREAM_7_NORMAL";
	
	public const string achievement_trinity = "PLACEHOLDER_ACHIEVEMENT_TRINITY";
	
	public const string achievement_99_problems = "PLACEHOLDER_ACHIEVEMENT_99_PROBLEMS";
	
	public const string achievement_galaxy_of_stars = "PLACEHOLDER_ACHIEVEMENT_GALAXY_OF_STARS";
	
	public const string achievement_river_of_stars = "PLACEHOLDER_ACHIEVEMENT_RIVER_OF_STARS";
	
	public const string achievement_i_miss_you = "PLACEHOLDER_ACHIEVEMENT_I_MISS_YOU";
	
	public const string achievement_first_chapter = "PLACEHOLDER_ACHIEVEMENT_FIRST_CHAPTER";
	
	public const string leaderboard_dream_11__hard = "PLACEHOLDER_LEADERBOARD_DREAM_11_HARD";
	
	public const string achievement_the_creator = "PLACEHOLDER_ACHIEVEMENT_THE_CREATOR";
	
	public const string leaderboard_dream_7__hard = "PLACEHOLDER_LEADERBOARD_DREAM_7_HARD";
	
	public const string leaderboard_dream_6__hard = "PLACEHOLDER_LEADERBOARD_DREAM_6_HARD";
	
	public const string achievement_got_a_fan = "PLACEHOLDER_ACHIEVEMENT_GOT_A_FAN";
	
	public const string leaderboard_dream_4__hard = "PLACEHOLDER_LEADERBOARD_DREAM_4_HARD";
	
	public const string leaderboard_dream_1__hard = "PLACEHOLDER_LEADERBOARD_DREAM_1_HARD";
	
	public const string achievement_i_have_a_dream = "PLACEHOLDER_ACHIEVEMENT_I_HAVE_A_DREAM";
	
	public const string leaderboard_dream_1__normal = "PLACEHOLDER_LEADERBOARD_DREAM_1_NORMAL";
	
	public const string achievement_sweet_dreams_are_made_of_this = "PLACEHOLDER_ACHIEVEMENT_SWEET_DREAMS_ARE_MADE_OF_THIS";
	
	public const string achievement_skyfall = "PLACEHOLDER_ACHIEVEMENT_SKYFALL";
	
	public const string achievement_perfect_dream = "PLACEHOLDER_ACHIEVEMENT_PERFECT_DREAM";
	
	public const string achievement_third_chapter = "PLACEHOLDER_ACHIEVEMENT_THIRD_CHAPTER";
	
	public const string achievement_superstar = "PLACEHOLDER_ACHIEVEMENT_SUPERSTAR";
	
	public const string achievement_bling_bling = "PLACEHOLDER_ACHIEVEMENT_BLING_BLING";
	
	public const string achievement_mr_sandman = "PLACEHOLDER_ACHIEVEMENT_MR_SANDMAN";
	
	public const string leaderboard_dream_6__normal = "PLACEHOLDER_LEADERBOARD_DREAM_6_NORMAL";
	
	public const string leaderboard_dream_5__normal = "PLACEHOLDER_LEADERBOARD_DREAM_5_NORMAL";
	
	public const string leaderboard_dream_10__hard = "PLACEHOLDER_LEADERBOARD_DREAM_10_HARD";
	
	public const string leaderboard_dream_12__normal = "PLACEHOLDER_LEADERBOARD_DREAM_12_NORMAL";
	
	public const string leaderboard_dream_9__hard = "PLACEHOLDER_LEADERBOARD_DREAM_9_HARD";
	
	public const string achievement_idol = "PLACEHOLDER_ACHIEVEMENT_IDOL";
	
	public const string leaderboard_dream_3__hard = "PLACEHOLDER_LEADERBOARD_DREAM_3_HARD";
	
	public const string achievement_cause_this_is_thriller = "PLACEHOLDER_ACHIEVEMENT_CAUSE_THIS_IS_THRILLER";
	
	public const string leaderboard_dream_bonus__hard = "PLACEHOLDER_LEADERBOARD_DREAM_BONUS_HARD";
	
	public const string achievement_sky_of_stars = "PLACEHOLDER_ACHIEVEMENT_SKY_OF_STARS";
	
	public const string achievement_second_chapter = "PLACEHOLDER_ACHIEVEMENT_SECOND_CHAPTER";
	
	public const string leaderboard_dream_4__normal = "PLACEHOLDER_LEADERBOARD_DREAM_4_NORMAL";
	
	public const string achievement_the_end = "PLACEHOLDER_ACHIEVEMENT_THE_END";
	
	public const string leaderboard_dream_11__normal = "PLACEHOLDER_LEADERBOARD_DREAM_11_NORMAL";
	
	public const string leaderboard_dream_9__normal = "PLACEHOLDER_LEADERBOARD_DREAM_9_NORMAL";
	
	public const string achievement_discovery = "PLACEHOLDER_ACHIEVEMENT_DISCOVERY";
	
	public const string leaderboard_dream_2__normal = "PLACEHOLDER_LEADERBOARD_DREAM_2_NORMAL";
	
}




public enum GPBoardTimeSpan  {
	ALL_TIME 	= 2,
	WEEK =  1,
	TODAY = 0
}


public enum GPCollectionType  {
	GLOBAL   = 0,
	FRIENDS  = 1 
}

/// <summary>
/// Explicit 0 and 1 fix the numbers that TYPE_STANDARD and TYPE_INCREMENTAL take when cast from an
/// int.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1,
}

/// <summary>
/// STATE_UNLOCKED is 0, so a zero-filled value reads as unlocked rather than hidden.
/// </summary>
public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2,
}
/* GOOGLE PLAY CONSTATNTS */






public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}

/// <summary>
/// PERMISSION_GRANTED takes 0 implicitly and PERMISSION_DENIED is -1, the same numbers Android's
/// PackageManager uses for a permission check.
/// </summary>
public enum AN_PermissionState {
	PERMISSION_GRANTED,
	PERMISSION_DENIED = -1
}

/// <summary>
/// Implicit values run from RESULT_LICENSED 0 to ERROR_UNKNOWN 9; reordering members changes what
/// an int cast yields.
/// </summary>
public enum AN_LicenseRequestResult {	
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}


public enum AN_PushNotificationService {	
	Google,
	OneSignal,
	Parse
}



/// <summary>
/// Numbering starts at 1, so 0 names no provider.
/// </summary>
public enum AN_SoomlaSocialProvider {	
	FACEBOOK = 1 ,
	TWITTER=  2 ,
	GOOGLE =  3 ,
	INSTAGRAM = 4
}



public enum AN_SoomlaEventType  {	
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 names no event type.
	/// </summary>
	SOOMLA_EVENT_STARTED =  1 ,
	SOOMLA_EVENT_FINISHED =  2 ,
	SOOMLA_EVENT_CNACELED = 3 ,
	SOOMLA_EVENT_FAILED =  4 
}


//IN-APP constants

public enum GADInAppResolution {	
	/// <summary>
	/// RESOLUTION_SUCCESS is implicitly 0, so the default value of this enum reads as success.
	/// </summary>
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}



public enum AN_PlusBtnAnnotation {	
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize {	
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AN_CameraCaptureType {	
	Thumbnail,
	FullSizePhoto
}

public enum AndroidCameraImageFormat {	
	JPG,
	PNG
}

/// <summary>
/// Yes is 0 and No is 1, the reverse of the usual bool-to-int mapping, so convert by comparing with
/// a member rather than by casting.
/// </summary>
public enum AN_Bool {	
	Yes,
	No
}


/// <summary>
/// Only BANNER is explicit; the rest count up from it, giving SMART_BANNER 2, FULL_BANNER 3,
/// LEADERBOARD 4 and MEDIUM_RECTANGLE 5, and 0 names no size.
/// </summary>
public enum GADBannerSize {	
	BANNER = 1,
	SMART_BANNER ,
	FULL_BANNER ,
	LEADERBOARD ,
	MEDIUM_RECTANGLE 
}

/// <summary>
/// Zero-based like java.util.Calendar months: JANUARY is 0 and MARCH is 2, so add 1 to get a month
/// number from 1 to 12.
/// </summary>
public enum AndroidMonth {	                                                                 
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}

/// <summary>
/// Explicit values 0 to 5 pin each dialog outcome to a fixed integer, whatever the declaration
/// order.
/// </summary>
public enum AndroidDialogResult {	
	YES = 0,                   
	NO = 1,                    
	RATED = 2,                 
	REMIND = 3,                
	DECLINED = 4,              
	CLOSED = 5                 
}
