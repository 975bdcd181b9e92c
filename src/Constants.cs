/// <summary>
/// Messages shown to the player in alerts, the password dialog and the game's status line.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Set as the alert's text by SFSConnect.OnConnectionLost, with the OK button shown.
    /// </summary>
    public const string CONNECTION_ERROR = "Connection to the server was lost. Please log in again.";
    public const string SLOW_NETWORK = "Slow network: the ticket was not saved. Please try again.";
    public const string ALL_TICKETS_CLAIMED = "ALL TICKETS CLAIMED";
    /// <summary>
    /// Shown in the status line when a claim reply comes back with ticket id "0".
    /// </summary>
    public const string INVALID_CLAIM = "INVALID CLAIM";
    public const string NO_RESULT = "NO RESULT YET";
    public const string LAST_SPIN_CANT_CLAIM = "THE RUNNING DRAW CAN'T BE CLAIMED";
    /// <summary>
    /// Shown when a cancel reply's ticket id is "0"; the refund and the cancel slip are then
    /// skipped.
    /// </summary>
    public const string TICKET_CANCEL_FAILED = "TICKET CANCEL FAILED";
    public const string PASSWORD_CHANGED_EMPTY = "Please fill in all the fields.";
    public const string PASSWORD_CHANGED_CONF_INVALID = "The new password and its confirmation differ.";
    public const string PASSWORD_CHANGED_INVALID = "The current password is wrong.";
    public const string PASSWORD_CHANGED_MSG = "Your password has been changed.";
}
