/*
 * Holds a character's experience, level and stats and derives the current stats from the level.
 * CalculateStats recomputes the level from total experience. It scales each base stat by its
 * factor raised to level minus one and refills hit points. AddExperience runs it after every gain.
 */
using UnityEngine;

/* 
 * Clase que permite guardar estadisticas del personaje
 */

public class StatsBasedCharacter
{
    public int experience;      // Current experience
    public int nextLevelAtExperience;   // Experience needed for next level
    public int level = 1;     //Current character's level
    public int baseExperienceToNextLevel = 10;     // Experience needed for next level base
    public float experienceToNextLevelIncrease = 1.4f;  // experience needed for new level, increases by this factor for each level

    // Stats values
    public int currHPs;
    public int currMaxHPs = 10;
    public float currAtk = 5;
    public float currDfs = 5;
    public float currMag = 5;
    public float currMDfs = 5;
    public float currSpd = 5;

    public int baseMaxHPs = 10;
    public float baseAtk = 5;
    public float baseDfs = 5;
    public float baseMag = 5;
    public float baseMDfs = 5;
    public float baseSpd = 5;
    // Rate of stat increase per level
    public float maxHPsPerLevelFactor = 1.6f;
    public float atkPerLevelFactor = 1.2f;
    public float dfsPerLevelFactor = 1.2f;
    public float magPerLevelFactor = 1.2f;
    public float mdfsPerLevelFactor = 1.2f;
    public float spdPerLevelFactor = 1.2f;

    public CardData.Element element;

    public StatsBasedCharacter()
    {
        
    }

    public void CalculateStats()
    {
        CalculateLevel();
        // At level 3, base 10 and factor 1.6 give 10 × 2.56 = 25.6, which the int cast truncates
        // to 25.
        currMaxHPs = (int)(baseMaxHPs * Mathf.Pow( maxHPsPerLevelFactor, level - 1 ) );
        currAtk = baseAtk * Mathf.Pow( atkPerLevelFactor, level - 1 );
        currDfs = baseDfs * Mathf.Pow( dfsPerLevelFactor, level - 1 );
        currMag = baseMag * Mathf.Pow( magPerLevelFactor, level - 1 );
        currMDfs = baseMDfs * Mathf.Pow( mdfsPerLevelFactor, level - 1 );
        currSpd = baseSpd * Mathf.Pow( spdPerLevelFactor, level - 1 );
        // Every recalculation, including every experience gain, restores full hit points.
        currHPs = currMaxHPs;

        Debug.Log( "Character stats: " + AttributesToString() );
        Debug.Log( "Character stats: " + level + " Experience: " + experience + " experienceToNextLevel: " + nextLevelAtExperience);
    }

    private void CalculateLevel()
    {
        // Walks the cumulative thresholds 11, 32, 73, 144 upward from zero. For example, 40
        // experience passes 0, 11 and 32, giving level 3 with nextLevelAtExperience 73. Negative
        // experience skips the loop and leaves level 0.
        nextLevelAtExperience = 0;
        level = 0;
        while( experience >= nextLevelAtExperience)
        {
            level++;
            CalcExperienceToNextLevel();
        }
    }

    private void CalcExperienceToNextLevel()
    {
        // Adds 5L² − 5L + 11 for the level L just reached, giving steps of 11, 21, 41 and 71 for
        // levels 1 to 4.
        nextLevelAtExperience +=  level * level * 5 - level * 5 + 11;
    }

    public void AddExperience(int exp)
    {
        experience += exp;
        CalculateStats();
    }

    public string AttributesToString()
    {
        return "MaxHPs: " + currMaxHPs + "\t\tAtk: " + currAtk + "\t\tDfs: " + currDfs + "\t\tMag: " + currMag + "\t\tMDfs: " + currMDfs 
            + "\t\tSpd: " + currSpd;
    }
}
