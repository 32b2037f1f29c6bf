/*
 * Declares the integer-backed enumerations shared by the BELRAVEL types: address, communication
 * and contact kinds, a database sync flag, history actions, areas and sources, object states and a
 * phase quantity unit. No member has an explicit value, so values count from 0 in declaration
 * order and inserting or reordering members changes every stored number after that point.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Sql;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{


    [ComVisible(true)]
    public enum belravelAddressTypes
    {
        None,
        SO,
        SH,
        IN,
        PA,
        CA,
        EU,
        OW
    }

    [ComVisible(true)]
    public enum belravelComTypes
    {
        None,
        TEL,
        MOB,
        EMA,
        FAX,
        WWW
    }

    public enum belravelCommunicationStandards
    {
        ReadOnlyDocument
    }

    [ComVisible(true)]
    public enum belravelContactTypes
    {
        None,
        SC,
        SU,
        ES
    }

    [ComVisible(true)]
    public enum belravelDbSync
    {
        None,
        Sync,
        Changed
    }

    public enum belravelHistoryAction
    {
        Created,
        Changed,
        Deleted
    }

    public enum belravelHistoryArea
    {
        History,
        Texts,
        Address,
        AddressContact,
        Unknown,
        Project,
        Phase,
        VendorCommunication,
        PositionSettings
    }

    public enum belravelHistorySource
    {
        /// <summary>
        /// Obsolete members stay in place because values are positional: dropping Application would
        /// turn Header from 1 into 0 and shift every later stored value.
        /// </summary>
        [Obsolete] Application,
        Header,
        [Obsolete] ProcessFlow,
        Calculation,
        CalculationHeader,
        Position
    }

    public enum belravelObjectStates
    {
        Undefined,
        Unchanged,
        Added,
        Modified,
        Deleted
    }

    public enum belravelPhaseQuantityUnit
    {
        Undefined,
        Workstation,
        Other
    }
}
