using UnityEngine;

// The game's own types that this part of the scripts only holds or creates; their contents lie
// outside it.
public class PauseMenu : MonoBehaviour { }
public class HUDManager : MonoBehaviour { }
public class FeedbackEffect : MonoBehaviour { }
public class GameManager : MonoBehaviour { }
public class AttachableProp : MonoBehaviour { }

public class SI_TUTORIAL { }
public class GAME_VS { }

public class Entity_king_text : ScriptableObject { }
public class Entity_mononame : ScriptableObject { }
public class Entity_twinsname : ScriptableObject { }
public class Entity_person : ScriptableObject { }
public class MonoRadius : ScriptableObject { }
public class Entity_stage : ScriptableObject { }
public class Entity_aoignore : ScriptableObject { }
