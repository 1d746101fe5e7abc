/// <summary>
/// The stages of a dialog: closed, typing, waiting, or choosing an answer.
/// </summary>
public enum DialogState { closed, typing, waiting, choosing }
