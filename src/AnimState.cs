/// <summary>
/// The states a character's animation can be in, including cutscene actions and their looping form.
/// </summary>
public enum AnimState { idle, action, walk, cutscene_action, cutscene_action_loop }
