/// <summary>
/// Three enums with the same layout; skill numbers differ from values, e.g. skill_2 is 3, dead 8,
/// skill_6 9.
/// </summary>
public enum Enum_ZhutianAnimatorState
{
	idle = 0,
	skill_1,
	bossShow,
	skill_2,
	attacked,
	skill_3,
	skill_4,
	skill_5,
	dead,
	skill_6
};

public enum Enum_Zhutian2AnimatorState
{
	idle = 0,
	skill_1,
	bossShow,
	skill_2,
	attacked,
	skill_3,
	skill_4,
	skill_5,
	dead,
	skill_6
};

public enum Enum_Zhutian3AnimatorState
{
	idle = 0,
	skill_1,
	bossShow,
	skill_2,
	attacked,
	skill_3,
	skill_4,
	skill_5,
	dead,
	skill_6
};
