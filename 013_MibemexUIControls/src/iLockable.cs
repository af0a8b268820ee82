/*
 * Field identifiers used by the Change delegate, plus the lock contract: a Locked flag, Lock and
 * Unlock methods shaped as event handlers, their matching events, and a selected user.
 */
using System;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.UIControls
{
    public enum fieldType
    {
        PatientID,
        PatientFirstName,
        PatientLastName,
        AttendingProvider,
        RequestingProvider,
        PatientGender,
        PatientDOB,
        VisitDate,
        PatientStatus,
        FeeSchedule,
        Payor,
        Reviewer,
        Resident
    }
    
    public interface iLockable
    {
        event EventHandler onLock;
        event EventHandler onUnlock;

        bool Locked { get; set; } 
        void Lock(object sender, EventArgs e);
        void Unlock(object sender, EventArgs e);

        iLoginUser SelectedUser { get; set; }
    }

}
