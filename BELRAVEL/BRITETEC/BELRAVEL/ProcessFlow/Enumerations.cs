/*
 * Enumerations for assignment status, where a column field's value comes from, and what a worklist
 * request asks for.
 */
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{



	public enum AssignmentStatuses
    {
        Requested,
        Declined,
        Approved,
        Assigned
    }



    public enum ColumnFieldSourceTypes
    {
        Position,
        Calculation
    }

    public enum WorklistWorkRequest
    {
        Approval,
        Acceptance
    }
}
