/*
 * Describes an ordered run of solar systems by id, with a progress counter. It turns each position
 * into a JourneyEntry holding either the system's basic data or a black-hole marker, placed at one
 * randomly chosen index.
 */
using System;
using Random = UnityEngine.Random;

public class JourneyData
{
    [JSON.JsonName("systems")]
    public string[] SystemIds;

    [JSON.JsonName("progress")]
    public int Progress;

    private int blackholeIndex = -1;

    public struct JourneyEntry
    {
        public readonly BasicSolarSystemData solarSystemData;
        public readonly bool isBlackHole;

        public JourneyEntry(BasicSolarSystemData solarSystemData)
        {
            this.solarSystemData = solarSystemData;
            isBlackHole = false;
        }

        public JourneyEntry(bool isBlackHole)
        {
            this.isBlackHole = isBlackHole;
            solarSystemData = null;
        }
    }

    private static int JOURNEY_COMPLETION_REWARD = 200;

    public int Reward { get { return JOURNEY_COMPLETION_REWARD; } }

    public int NumberOfSystems { get { return SystemIds.Length; } }

    /// <summary>
    /// Picked on first read and cached for this instance. Random.Range with ints excludes the upper
    /// bound, so with 4 systems the index is 1, 2 or 3, never 0. With 0 or 1 systems it stays -1,
    /// so GetEntry never reports a black hole.
    /// </summary>
    public int BlackholeIndex
    {
        get
        {
            if(blackholeIndex < 0 && NumberOfSystems > 1)
            {
                blackholeIndex = Random.Range(1, NumberOfSystems);
            }
            return blackholeIndex;
        }
    }
    
    public JourneyEntry? GetEntry(int number)
    {
        if (number < 0 || number >= NumberOfSystems) { return null; }
        
        bool isBlackHole = number == BlackholeIndex;
        if (isBlackHole) { return new JourneyEntry(true); }

        string systemId = SystemIds[number];
        BasicSolarSystemData system = SolarSystemDataManager.GetBasicSolarSystemData(systemId);
        return new JourneyEntry(system);
    }
}
