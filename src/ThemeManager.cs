/*
 * Sets up the scene environment for one theme at a time. SetTheme records the theme, replaces the
 * skybox instance and night flag, then calls CacheTheme to load that theme's track and obstacle
 * prefabs from Resources into lists. GetTrack then returns a theme-specific start piece for the
 * first track and random cached track prefabs after that. GetPlaceableObject creates an instance
 * of a random cached obstacle of a given colour. The two path tables, m_tracks and m_objects,
 * supply every asset path except the skybox and start-piece paths written inline. SetTheme must
 * run before GetPlaceableObject, and before GetTrack with any count other than 1, because the
 * caches stay null until then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the state of one theme at a time: switching themes replaces the skybox and both caches and
/// keeps nothing from earlier themes.
/// </summary>
public class ThemeManager : NUSingletonMonoBehaviour<ThemeManager>
{

    /// <summary>
    /// The one skybox instance this class creates. SetTheme destroys it before making the next one.
    /// Unity's Destroy takes effect at the end of the frame, so the old and new skyboxes exist
    /// together for the rest of that frame.
    /// </summary>
    GameObject m_skyBox;
    /// <summary>
    /// SetTheme sets this to true only for the city, pipe peak, scrapyard, suburb and construction
    /// night themes. Every other theme sets it to false, THEME_CITY and THEME_NONE included.
    /// Writing it directly lasts only until the next SetTheme.
    /// </summary>
    public bool m_bNightTime = false;

    /// <summary>
    /// Track prefabs loaded as assets, not scene instances, in the same order as m_tracks[m_Theme].
    /// It is null until the first SetTheme and is replaced with a new list on every call after
    /// that.
    /// </summary>
    List<GameObject> m_trackCache = null;
    /// <summary>
    /// Obstacle prefabs keyed by RED and GREEN only. Prefabs that failed to load stay in as null,
    /// so each index still lines up with its path in m_objects.
    /// </summary>
    Dictionary<eColor, List<GameObject>> m_objectCache = null;

    /// <summary>
    /// Resources paths of the track pieces GetTrack draws from, per theme. Every eTheme value has a
    /// key here, and a member added to the enum without one makes CacheTheme throw
    /// KeyNotFoundException. Each list must be non-empty, because Random.Range(0, 0) gives 0 and
    /// indexing an empty list throws. Day and night themes have separate lists, so a piece added to
    /// one variant is not added to the other.
    /// </summary>
    Dictionary<eTheme, List<string>> m_tracks = new Dictionary<eTheme, List<string>> {
        // City
        {
            eTheme.THEME_NONE, new List<string> {
                "Tracks/City/Straight Flat",
                "Tracks/City/Straight Hill",
                "Tracks/City/Straight Steep Hill",
                "Tracks/City/Left45",
                "Tracks/City/Right45",
            }
        },
        {
            eTheme.THEME_CITY, new List<string> {
                "Tracks/City/Straight Flat",
                "Tracks/City/Straight Hill",
                "Tracks/City/Straight Jump",
                "Tracks/City/Straight Steep Hill",
                "Tracks/City/Left45",
                "Tracks/City/Right45",
            }
        },
        {
            eTheme.THEME_CITY_NIGHT, new List<string> {
                "Tracks/City/Straight Flat",
                "Tracks/City/Straight Hill",
                "Tracks/City/Straight Jump",
                "Tracks/City/Straight Steep Hill",
                "Tracks/City/Left45",
                "Tracks/City/Right45",
            }
        },
        // Scrapyard
        {
            eTheme.THEME_SCRAPYARD, new List<string> {
                "Tracks/Scrap Yard/Scrap Straight Hill",
                "Tracks/Scrap Yard/Scrap Left",
                "Tracks/Scrap Yard/Scrap Right",
                "Tracks/Scrap Yard/Scrap Bumpy",
            }
        },
        {
            eTheme.THEME_SCRAPYARD_NIGHT, new List<string> {
                "Tracks/Scrap Yard/Scrap Straight Hill",
                "Tracks/Scrap Yard/Scrap Left",
                "Tracks/Scrap Yard/Scrap Right",
                "Tracks/Scrap Yard/Scrap Bumpy",        
            }
        },
        // Pipe Peak
        {
            eTheme.THEME_PIPEPEAK, new List<string> {
                "Tracks/Pipe Peak/Pipe Peak Hill",
                "Tracks/Pipe Peak/Pipe Peak Straight Steep Hill",
                "Tracks/Pipe Peak/Pipe Peak Left45",
                "Tracks/Pipe Peak/Pipe Peak Right45",
                "Tracks/Pipe Peak/Pipe Peak Straight Flat",
            }
        },
        {
            eTheme.THEME_PIPEPEAK_NIGHT, new List<string> {
                "Tracks/Pipe Peak/Pipe Peak Hill",
                "Tracks/Pipe Peak/Pipe Peak Straight Steep Hill",
                "Tracks/Pipe Peak/Pipe Peak Left45",
                "Tracks/Pipe Peak/Pipe Peak Right45",
                "Tracks/Pipe Peak/Pipe Peak Straight Flat",
            }
        },
        // Suburb
        {
            eTheme.THEME_SUBURB, new List<string> {
                "Tracks/Suburb/Suburb Straight Flat",
                "Tracks/Suburb/Suburb Straight Hill",
                "Tracks/Suburb/Suburb Straight Steep Hill",
                "Tracks/Suburb/Suburb Left45",
                "Tracks/Suburb/Suburb Right45",
            }
        },
        {
            eTheme.THEME_SUBURB_NIGHT, new List<string> {
                "Tracks/Suburb/Suburb Straight Flat",
                "Tracks/Suburb/Suburb Straight Hill",
                "Tracks/Suburb/Suburb Straight Steep Hill",
                "Tracks/Suburb/Suburb Left45",
                "Tracks/Suburb/Suburb Right45",
            }
        },
        // Construction
        {
            eTheme.THEME_CONSTRUCTION, new List<string> {
                "Tracks/Construction/Construction Hill Twisty Slope",
                "Tracks/Construction/Construction Hill Vertical Slope",
                "Tracks/Construction/Construction Hill",
                "Tracks/Construction/Construction Tunnel",
                "Tracks/Construction/Construction Jump Bump",		
                "Tracks/Construction/Construction Left",
                "Tracks/Construction/Construction Right",
            }
        },
        {
            eTheme.THEME_CONSTRUCTION_NIGHT, new List<string> {
                "Tracks/Construction/Construction Hill Twisty Slope",
                "Tracks/Construction/Construction Hill Vertical Slope",
                "Tracks/Construction/Construction Hill",
                "Tracks/Construction/Construction Tunnel",
                "Tracks/Construction/Construction Jump Bump",
                "Tracks/Construction/Construction Flat",
                "Tracks/Construction/Construction Left",
                "Tracks/Construction/Construction Right",  
            }
        }
    };

    /// <summary>
    /// Resources paths of obstacle prefabs per theme and colour. Every theme has exactly a RED and
    /// a GREEN list, and CacheTheme reads both through the indexer, so a theme missing either key
    /// throws. GetPlaceableObject picks indices uniformly, so a path listed twice is picked twice
    /// as often. For example, the scrapyard day RED list has 23 entries, so each is chosen with
    /// probability 1/23.
    /// </summary>
    Dictionary<eTheme, Dictionary<eColor, List<string>>> m_objects = new Dictionary<eTheme, Dictionary<eColor, List<string>>>
    { 
        { 
            eTheme.THEME_NONE, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                 "Obstacles/General/Pylon",
        "Obstacles/General/Barrier01",
        "Obstacles/Tricks/Bridge/Bridge",
        "Obstacles/Tricks/Tunnel/Tunnel",
        "Obstacles/General/GarbageCan01"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
        "Obstacles/General/Pylon"
                    }
                }
            }
        },
        { 
            eTheme.THEME_CITY, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/City/Building01",
                        "Obstacles/City/Building02",
                        "Obstacles/City/Building03",
                        "Obstacles/City/Building04",
                        "Obstacles/City/Building05"  
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01"
                    }
                }
            }
        },
        { 
            eTheme.THEME_CITY_NIGHT, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/City/Building01",
                        "Obstacles/City/Building02",
                        "Obstacles/City/Building03",
                        "Obstacles/City/Building04",
                        "Obstacles/City/Building05"  
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01"
                    }
                }
            }
        },
        { 
            eTheme.THEME_SCRAPYARD, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                    "Obstacles/General/GarbageCan01",
                    "Obstacles/General/Pylon",
                    "Obstacles/General/Barrel Blue",
                    "Obstacles/General/Barrel Orange",
                    "Obstacles/General/Barrel Yellow",
                    "Obstacles/General/Barrel Pyramid",
                    "Obstacles/General/Trailer01",
                    "Obstacles/General/Dumpster",
                    "Obstacles/Junkyard/MetalBeam01",
                    "Obstacles/Junkyard/MetalPart01",
                    "Obstacles/Junkyard/Hubcap",
                    "Obstacles/Junkyard/WaterTower",
                    "Obstacles/Junkyard/Tire01",
                    "Obstacles/Junkyard/OilTank",
                    "Obstacles/Junkyard/Silo01",
                    "Obstacles/Junkyard/Missile",
                    "Obstacles/Junkyard/Muffler",
                    "Obstacles/Junkyard/Propeller",
                    "Obstacles/Junkyard/MetalSiding",
                    "Obstacles/Junkyard/JunkPile1",
                    "Obstacles/Junkyard/JunkPile2",
                    "Obstacles/Junkyard/JunkPile3",
                    "Obstacles/Junkyard/TireStack"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                    "Obstacles/Junkyard/Muffler",
                    "Obstacles/General/Pylon",
                    "Obstacles/Junkyard/Hubcap",
                    "Obstacles/Junkyard/Propeller"
                    }
                }
            }
        },
        { 
            eTheme.THEME_SCRAPYARD_NIGHT, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/General/GarbageCan01",
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid",
                        "Obstacles/General/Trailer01",
                        "Obstacles/General/Dumpster",
                        "Obstacles/Junkyard/MetalBeam01",
                        "Obstacles/Junkyard/MetalPart01",
                        "Obstacles/Junkyard/Hubcap",
                        "Obstacles/Junkyard/WaterTower",
                        "Obstacles/Junkyard/Tire01",
                        "Obstacles/Junkyard/OilTank",
                        "Obstacles/Junkyard/Silo01",
                        "Obstacles/Junkyard/Missile",
                        "Obstacles/Junkyard/Muffler",
                        "Obstacles/Junkyard/Propeller",
                        "Obstacles/Junkyard/MetalSiding",
                        "Obstacles/Junkyard/JunkPile1",
                        "Obstacles/Junkyard/JunkPile2",
                        "Obstacles/Junkyard/JunkPile3",
                        "Obstacles/Junkyard/TireStack"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/Junkyard/Muffler",
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01",
                        "Obstacles/Junkyard/Hubcap",
                        "Obstacles/Junkyard/Propeller",
                        "Obstacles/Junkyard/MetalSiding"
                    }
                }
            }
        },
        { 
            eTheme.THEME_PIPEPEAK, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/Junkyard/MetalSiding",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid",
                        "Obstacles/Junkyard/OilTank"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier02",
                        "Obstacles/General/Boulder01",
                        "Obstacles/General/Boulder02",
                        "Obstacles/General/Boulder03"  
                    }
                }
            }
        },
        { 
            eTheme.THEME_PIPEPEAK_NIGHT, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/Junkyard/MetalSiding",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid",
                        "Obstacles/Junkyard/OilTank"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01",
                        "Obstacles/General/Barrier02",
                        "Obstacles/General/Boulder01",
                        "Obstacles/General/Boulder02",
                        "Obstacles/General/Boulder03"
                    }
                }
            }
        },
        { 
            eTheme.THEME_SUBURB, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/City/Building01",
                        "Obstacles/City/Building02",
                        "Obstacles/City/Building03",
                        "Obstacles/City/Building04",
                        "Obstacles/City/Building05",
                        "Obstacles/General/Boulder01",
                        "Obstacles/General/Trees",
                        "Obstacles/General/Tree02",
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/GarbageCan01",
                        "Obstacles/General/Barrier01"
                    }
                }
            }
        },
        { 
            eTheme.THEME_SUBURB_NIGHT, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/City/Building01",
                        "Obstacles/City/Building02",
                        "Obstacles/City/Building03",
                        "Obstacles/City/Building04",
                        "Obstacles/City/Building05",
                        "Obstacles/General/GarbageCan01",
                        "Obstacles/General/Trees",
                        "Obstacles/General/Tree02"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01"
                    }
                }
            }
        },
        { 
            eTheme.THEME_CONSTRUCTION, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid",
                        "Obstacles/General/Trailer01",
                        "Obstacles/General/Dumpster",
                        "Obstacles/Junkyard/MetalBeam01",
                        "Obstacles/Junkyard/MetalBeam02",
                        "Obstacles/Junkyard/MetalBeam03",
                        "Obstacles/Junkyard/MetalSiding",
                        "Obstacles/Junkyard/CementCylinder01",
                        "Obstacles/Junkyard/CementCylinder02",
                        "Obstacles/Junkyard/Scaffolding",
                        "Obstacles/Junkyard/Silo01",
                        "Obstacles/Junkyard/WoodBox01",
                        "Obstacles/Junkyard/WoodBox02"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01",
                        "Obstacles/Junkyard/MetalBeam01",
                        "Obstacles/Junkyard/MetalBeam02",
                        "Obstacles/Junkyard/MetalBeam03",
                        "Obstacles/Junkyard/MetalSiding",
                        "Obstacles/Junkyard/WoodBox01",
                        "Obstacles/Junkyard/WoodBox02",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid"
                    }
                }
            }
        },
        { 
            eTheme.THEME_CONSTRUCTION_NIGHT, new Dictionary<eColor, List<string>> { 
                {
                    eColor.RED, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrel Blue",
                        "Obstacles/General/Barrel Orange",
                        "Obstacles/General/Barrel Yellow",
                        "Obstacles/General/Barrel Pyramid",
                        "Obstacles/General/Trailer01",
                        "Obstacles/General/Dumpster",
                        "Obstacles/Junkyard/MetalBeam01",
                        "Obstacles/Junkyard/MetalBeam02",
                        "Obstacles/Junkyard/MetalBeam03",
                        "Obstacles/Junkyard/MetalPart01"
                    }
                },
                {
                    eColor.GREEN, new List <string>{
                        "Obstacles/General/Pylon",
                        "Obstacles/General/Barrier01"
                    }
                }
            }
        }
    };

    /// <summary>
    /// Obstacle colour keys. Only RED and GREEN have lists in m_objects and m_objectCache. Passing
    /// NONE to GetPlaceableObject therefore makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public enum eColor
    {
        RED,
        GREEN,
        NONE,
    };

    /// <summary>
    /// Themes come in day and night pairs, with THEME_NONE last. Unity serializes public enum
    /// fields such as m_Theme by their integer value, so inserting or reordering members changes
    /// what saved scenes and prefabs hold.
    /// </summary>
    public enum eTheme
    {
        THEME_CITY,
        THEME_CITY_NIGHT,
        THEME_SCRAPYARD,
        THEME_SCRAPYARD_NIGHT,
        THEME_PIPEPEAK,
        THEME_PIPEPEAK_NIGHT,
        THEME_SUBURB,
        THEME_SUBURB_NIGHT,
        THEME_CONSTRUCTION,
        THEME_CONSTRUCTION_NIGHT,
        THEME_NONE,
    };

    /// <summary>
    /// Current theme, read by CacheTheme, GetObstacleCount and GetTrack. Assigning it directly
    /// changes the obstacle count and start piece at once, but the skybox, night flag and caches
    /// stay from the previous SetTheme. Calling SetTheme keeps all of them in step.
    /// </summary>
    public eTheme m_Theme = eTheme.THEME_NONE;

    /// <summary>
    /// Obstacle count for the current theme. It reads only m_Theme, so it gives a valid answer even
    /// before SetTheme has run.
    /// </summary>
    public int GetObstacleCount()
    {
        if (m_Theme == eTheme.THEME_SCRAPYARD ||
            m_Theme == eTheme.THEME_SCRAPYARD_NIGHT)
        {
            // Both scrapyard variants.
            return 20;
        }
        else if (m_Theme == eTheme.THEME_CONSTRUCTION ||
                 m_Theme == eTheme.THEME_CONSTRUCTION_NIGHT)
        {
            // Both construction variants.
            return 25;
        }
        else
        {
            // City, pipe peak, suburb and THEME_NONE all land here.
            return 10;
        }
    }

    /// <summary>
    /// Each call destroys the earlier skybox and instantiates a new one. The caches are rebuilt
    /// after the theme is stored, because CacheTheme reads m_Theme.
    /// </summary>
    public void SetTheme(eTheme theme)
    {
        m_Theme = theme;
        // Unity's overloaded null check also treats a skybox that was already destroyed as null,
        // so Destroy is not called on it a second time.
        if (m_skyBox != null)
            Destroy(m_skyBox);
        // Chooses a skybox path and night flag for each theme. THEME_CITY has no case, so it takes
        // the default along with THEME_NONE and gets the city day skybox with m_bNightTime false.
        // Both pipe peak variants load the city skyboxes.
        switch (m_Theme)
        {
            case eTheme.THEME_CITY_NIGHT:
                // Instantiate returns Object. If the loaded asset is not a GameObject, the as-cast
                // gives null instead of throwing, which leaves m_skyBox null and makes the next
                // SetTheme skip Destroy.
                m_skyBox = Instantiate(Resources.Load("Tracks/City/CitySkyboxNight")) as GameObject;
                m_bNightTime = true;
                break;
            case eTheme.THEME_PIPEPEAK:
                m_skyBox = Instantiate(Resources.Load("Tracks/City/CitySkyboxDay")) as GameObject;
                m_bNightTime = false;
                break;
            case eTheme.THEME_PIPEPEAK_NIGHT:
                m_bNightTime = true;
                m_skyBox = Instantiate(Resources.Load("Tracks/City/CitySkyboxNight")) as GameObject;
                break;
            case eTheme.THEME_SCRAPYARD:
                m_skyBox = Instantiate(Resources.Load("Tracks/Scrap Yard/ScrapYardSkyboxDay")) as GameObject;
                m_bNightTime = false;
                break;
            case eTheme.THEME_SCRAPYARD_NIGHT:
                m_bNightTime = true;
                m_skyBox = Instantiate(Resources.Load("Tracks/Scrap Yard/ScrapYardSkyboxNight")) as GameObject;
                break;
            case eTheme.THEME_SUBURB:
                m_skyBox = Instantiate(Resources.Load("Tracks/Suburb/SuburbSkyboxDay")) as GameObject;
                m_bNightTime = false;
                break;
            case eTheme.THEME_SUBURB_NIGHT:
                m_skyBox = Instantiate(Resources.Load("Tracks/Suburb/SuburbSkyboxNight")) as GameObject;
                m_bNightTime = true;           
                break;
            case eTheme.THEME_CONSTRUCTION:
                m_skyBox = Instantiate(Resources.Load("Tracks/Construction/ConstructionSkyboxDay")) as GameObject;
                m_bNightTime = false;
                break;
            case eTheme.THEME_CONSTRUCTION_NIGHT:
                m_skyBox = Instantiate(Resources.Load("Tracks/Construction/ConstructionSkyboxNight")) as GameObject;
                m_bNightTime = true;
                break;
            default:
                m_skyBox = Instantiate(Resources.Load("Tracks/City/CitySkyboxDay")) as GameObject;
                m_bNightTime = false;
                break;
        }
        // Runs on every call, even when the theme has not changed, and rebuilds both caches from
        // scratch.
        CacheTheme();
    }

    /// <summary>
    /// Loads the current theme's prefabs from Resources without putting anything in the scene.
    /// Instances come later, from GetPlaceableObject or from whatever code instantiates GetTrack's
    /// result. The RED and GREEN passes below differ only in their key.
    /// </summary>
    void CacheTheme()
    {
        // Both caches are reassigned before any table lookup. If a lookup then throws, the caches
        // are left empty rather than holding the previous theme's prefabs.
        m_trackCache = new List<GameObject> ();
        m_objectCache = new Dictionary<eColor, List<GameObject>>();

        // Throws KeyNotFoundException if m_Theme has no entry. Every current eTheme value has one.
        List<string> tracks = m_tracks[m_Theme];
        foreach (string track in tracks)
        {
            // Unlike the obstacle loops, this one has no null check. A missing track path adds a
            // null entry that GetTrack can later return.
            m_trackCache.Add(Resources.Load(track) as GameObject);
        }

        List<string> objectPaths = m_objects[m_Theme][eColor.RED];
        List<GameObject> cacheObjects = new List<GameObject>();

        foreach (string o in objectPaths)
        {
            GameObject obj = Resources.Load(o) as GameObject;
            // A missing prefab is only logged. The null is still added so list positions keep
            // matching the path list, and GetPlaceableObject can draw that null entry later.
            if (obj == null) {
                Debug.Log(o + " doesn't exist");
            }
            cacheObjects.Add(obj);
        }

        // Add works here because m_objectCache was just recreated empty. Adding the same key a
        // second time would throw ArgumentException.
        m_objectCache.Add(eColor.RED, cacheObjects);

        // Same pass for GREEN, reusing the locals. cacheObjects gets a new list here; without it,
        // RED and GREEN would share one list.
        objectPaths = m_objects[m_Theme][eColor.GREEN];
        cacheObjects = new List<GameObject>();

        foreach (string o in objectPaths)
        {
            GameObject obj = Resources.Load(o) as GameObject;
            if (obj == null)
            {
                Debug.Log(o + " doesn't exist");
            }

            cacheObjects.Add(obj);
        }
        m_objectCache.Add(eColor.GREEN, cacheObjects);        
    }

    /// <summary>
    /// Returns a track prefab, not an instance, so the caller has to instantiate it. A trackCount
    /// of 1 always gets the theme's start piece. Any other value, including 0 or negatives, gets a
    /// random cached piece.
    /// </summary>
    public GameObject GetTrack(int trackCount)
    {
        if (trackCount == 1) // always return the start track for first track
        {
            // Also the result for THEME_NONE, which has no case below.
            string startTrack = "Tracks/City/Start";
            switch (m_Theme)
            {
                case eTheme.THEME_CITY:
                    startTrack = "Tracks/City/Start";
                    break;
                case eTheme.THEME_CITY_NIGHT:
                    startTrack = "Tracks/City/Start";
                    break;
                case eTheme.THEME_PIPEPEAK:
                    startTrack = "Tracks/Pipe Peak/Pipe Peak Start";
                    break;
                case eTheme.THEME_PIPEPEAK_NIGHT:
                    startTrack = "Tracks/Pipe Peak/Pipe Peak Start";
                    break;
                case eTheme.THEME_SCRAPYARD:
                    startTrack = "Tracks/Scrap Yard/Scrap Start";
                    break;
                case eTheme.THEME_SCRAPYARD_NIGHT:
                    startTrack = "Tracks/Scrap Yard/Scrap Start";
                    break;
                case eTheme.THEME_SUBURB:
                    startTrack = "Tracks/Suburb/Suburb Start";
                    break;
                case eTheme.THEME_SUBURB_NIGHT:
                    startTrack = "Tracks/Suburb/Suburb Start";
                    break;
                case eTheme.THEME_CONSTRUCTION:
                    startTrack = "Tracks/Construction/Construction Start";
                    break;
                case eTheme.THEME_CONSTRUCTION_NIGHT:
                    startTrack = "Tracks/Construction/Construction Start";
                    break;
            }
            // Loaded again on every first-track call instead of being cached. Start paths are not
            // in m_tracks, so a start piece is never drawn at random. This branch needs only
            // m_Theme, so it works before SetTheme.
            return Resources.Load(startTrack) as GameObject;
        }

        // Random.Range with int arguments excludes the maximum, so indices run from 0 to Count-1.
        // For the six city day tracks that is 0 to 5, each equally likely. m_trackCache is null
        // until SetTheme has run.
        int rand = UnityEngine.Random.Range(0, m_trackCache.Count);
        return m_trackCache[rand];
   
    }

    /// <summary>
    /// Draws from the RED list only.
    /// </summary>
    public GameObject GetPlaceableObject()
    {
        return GetPlaceableObject(eColor.RED);
    }

    /// <summary>
    /// Picks a random cached prefab of the given colour and creates a new scene instance of it,
    /// which the caller then owns. SetTheme must have run first, and color must be RED or GREEN.
    /// </summary>
    public GameObject GetPlaceableObject(eColor color)
    {
        // An empty list returns null, because Random.Range(0, 0) would give 0 and indexing an
        // empty list would throw. No list in the table is empty now, so this branch runs only if a
        // list is edited down to nothing.
        if (m_objectCache[color].Count <= 0)
        {
            return null;
        }

        // For example, the construction day GREEN list has 12 paths, so rand falls between 0 and
        // 11.
        int rand = UnityEngine.Random.Range(0, m_objectCache[color].Count);
        
        GameObject go = Instantiate(m_objectCache[color][rand]) as GameObject;

        // Logs the drawn index and prefab name so the entry that gave no instance can be found in
        // m_objects.
        if (go == null)
        {
            Debug.Log(rand + "  " + m_objectCache[color][rand].name);
        }

        return go;
    }

}
