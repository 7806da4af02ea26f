using System.Collections.Generic;

/// <summary>
/// A building that earns income and offers recruits.
/// </summary>
public class RecruitBuildingType : BuildingType
{
    public int Income;
    public int GenerationRate = 1;
    public int BaseRecruits;
    public CharacterClass InitialClass;
    public List<CharacterClass> Classes = new List<CharacterClass>();
}
