/// <summary>
/// The tab the info panel shows.
/// </summary>
public enum InfoPanelState
{
    RULES,
    PAYSLIP,
    HISTORY,
    UNCLAIM,
    RESULT,
    REPORT
}
