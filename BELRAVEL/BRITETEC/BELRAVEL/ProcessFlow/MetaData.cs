using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Beschreibt für einen ProductCalculation-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class ProductCalculationMetaGetData
    {
        /// <summary>
        /// IsReference = true makes the serializer write each object once and refer back to it
        /// afterwards, so nested meta objects can repeat or point at each other without being
        /// copied.
        /// </summary>
        [DataMember]
        public BindingList<ProductCalculation> soProductCalculation { get; set; }
        [DataMember]
        public ProductMetaGetData Product { get; set; }
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }
        [DataMember]
        public UserMetaGetData UserModified { get; set; }

        /// <summary>
        /// Creates only the soProductCalculation list, so entries can be added at once. Product,
        /// Calculation, UserCreated and UserModified stay null until a caller sets them.
        /// </summary>
        public ProductCalculationMetaGetData()
        {
            soProductCalculation = new BindingList<ProductCalculation>();
        }
    }

    /// <summary>
    /// Beschreibt für einen ProductDiscount-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class ProductDiscountMetaGetData
    {
        [DataMember]
        public BindingList<ProductDiscount> soProductDiscount { get; set; }
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        /// <summary>
        /// Only soProductDiscount is created. UserCreated stays null.
        /// </summary>
        public ProductDiscountMetaGetData()
        {
            soProductDiscount = new BindingList<ProductDiscount>();
        }
    }

    /// <summary>
    /// Beschreibt für einen ProductText-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class ProductTextMetaGetData
    {
        [DataMember]
        public BindingList<ProductText> soProductText { get; set; }
        [DataMember]
        public ProductMetaGetData Product { get; set; }

        /// <summary>
        /// Only soProductText is created. Product stays null.
        /// </summary>
        public ProductTextMetaGetData()
        {
            soProductText = new BindingList<ProductText>();
        }
    }

    /// <summary>
    /// Beschreibt für einen DocumentFlag-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class DocumentFlagMetaGetData
    {
        [DataMember]
        public BindingList<DocumentFlag> soDocumentFlag { get; set; }
        /// <summary>
        /// Rules and DocumentFlagRuleMetaGetData.Flag can point back at each other. Because of
        /// IsReference, such a cycle is written as a reference instead of recursing without end.
        /// </summary>
        [DataMember]
        public DocumentFlagRuleMetaGetData Rules { get; set; }
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        /// <summary>
        /// Only soDocumentFlag is created. Rules and UserCreated stay null.
        /// </summary>
        public DocumentFlagMetaGetData()
        {
            soDocumentFlag = new BindingList<DocumentFlag>();
        }
    }

    /// <summary>
    /// Beschreibt für einen DocumentFlagRule-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class DocumentFlagRuleMetaGetData
    {
        [DataMember]
        public BindingList<DocumentFlagRule> soDocumentFlagRule { get; set; }
        /// <summary>
        /// This is the counterpart of DocumentFlagMetaGetData.Rules, and the same reference rule
        /// applies to the cycle between them.
        /// </summary>
        [DataMember]
        public DocumentFlagMetaGetData Flag { get; set; }
        [DataMember]
        public ColumnFieldMetaGetData Field { get; set; }

        /// <summary>
        /// Only soDocumentFlagRule is created. Flag and Field stay null.
        /// </summary>
        public DocumentFlagRuleMetaGetData()
        {
            soDocumentFlagRule = new BindingList<DocumentFlagRule>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Assignment-Datensatz die Werte, die gesetzt werden sollen
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbAssignment eine Kopie der Werte im Assignment-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die Wert
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbAssignment { get; set; }
        
        /// <summary>
        /// Files and FileAssignmentMetaSetData.Assignment can form a cycle between two set-data
        /// objects. IsReference keeps the serialized graph finite, and both ends resolve to the
        /// same instances after deserialization.
        /// </summary>
        [DataMember(IsRequired = false)]
        public FileAssignmentMetaSetData Files { get; set; }

        /// <summary>
        /// Constructors run only when an object is built in code. A data contract deserializer does
        /// not call them, so dbAssignment arrives null when the message omits it, despite
        /// IsRequired = false.
        /// </summary>
        public AssignmentMetaSetData()
        {
            dbAssignment = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Assignment-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentCalculationMetaSetData : AssignmentMetaSetData
    {
        // Hier kann man alle Referenzen setzen
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculation { get; set; }
    }



    /// <summary>
    /// Beschreibt für einen Calculation-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbCalculation eine Kopie der Werte im Calculation-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die Werte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbCalculation { get; set; }
        [DataMember(IsRequired = false)]
        public DocumentMetaSetData Document { get; set; }
        /// <summary>
        /// Discounts and CalculationDiscountMetaSetData.Calculation may reference each other. The
        /// serializer handles this back link through IsReference.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CalculationDiscountMetaSetData Discounts { get; set; }
        /// <summary>
        /// CheckIn is a plain bool. It is false unless set, and because IsRequired = false, a
        /// message without it also yields false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool CheckIn { get; set; }

        /// <summary>
        /// Creates dbCalculation only. Document and Discounts stay null, and CheckIn stays false.
        /// </summary>
        public CalculationMetaSetData()
        {
            dbCalculation = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen CalculationDiscount-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationDiscountMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbCalculationDiscount eine Kopie der Werte im CalculationDiscount-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbCalculationDiscount { get; set; }
        /// <summary>
        /// This is the back link to CalculationMetaSetData.Discounts.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculation { get; set; }

        public CalculationDiscountMetaSetData()
        {
            dbCalculationDiscount = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Document-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    public partial class DocumentMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbDocument eine Kopie der Werte im Document-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbDocument { get; set; }
        /// <summary>
        /// WorkflowMetaSetData.ActualDocument can point back to this object. Document on the phase,
        /// text and history-entry set data can do the same, so one document may be reached from
        /// several directions in one graph.
        /// </summary>
        [DataMember(IsRequired = false)]
        public WorkflowMetaSetData Workflow { get; set; }
        [DataMember(IsRequired = false)]
        public belravelTextMetaSetData HeaderTexts { get; set; }
        [DataMember(IsRequired = false)]
        public belravelPhaseMetaSetData Phases { get; set; }
        [DataMember(IsRequired = false)]
        public belravelHistoryEntryMetaSetData HistoryEntries { get; set; }
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculations { get; set; }
        /// <summary>
        /// This flag behaves like CalculationMetaSetData.CheckIn: it is false unless set.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool CheckIn { get; set; }

        /// <summary>
        /// Creates dbDocument only. Workflow, HeaderTexts, Phases, HistoryEntries and Calculations
        /// stay null until they are assigned.
        /// </summary>
        public DocumentMetaSetData()
        {
            dbDocument = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen File-Datensatz die Werte, die gesetzt werden sollen
    /// </summary>
    public partial class FileMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbFile eine Kopie der Werte im File-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbFile { get; set; }

    }

    /// <summary>
    /// Beschreibt für einen File-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class FileAssignmentMetaSetData : FileMetaSetData
    {
        // Hier kann man alle Referenzen setzen
        [DataMember( IsRequired = false )]
        public AssignmentMetaSetData Assignment { get; set; }
    }


    /// <summary>
    /// Beschreibt für einen Notification-Datensatz die Werte, die gesetzt werden sollen
    /// </summary>
    public partial class NotificationMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbNotification eine Kopie der Werte im Notification-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbNotification { get; set; }

        /// <summary>
        /// Only dbNotification is created here.
        /// </summary>
        public NotificationMetaSetData()
        {
            dbNotification = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Product-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    public partial class ProductMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbProduct eine Kopie der Werte im Product-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die Werte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbProduct { get; set; }
        [DataMember(IsRequired = false)]
        public ProductCalculationMetaSetData ProductCalculations { get; set; }
        [DataMember(IsRequired = false)]
        public ProductTextMetaSetData ProductTexts { get; set; }

        /// <summary>
        /// Creates dbProduct only. ProductCalculations and ProductTexts stay null.
        /// </summary>
        public ProductMetaSetData()
        {
            dbProduct = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen ProductCalculation-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    public partial class ProductCalculationMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbProductCalculation eine Kopie der Werte im ProductCalculation-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die Werte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbProductCalculation { get; set; }
        [DataMember(IsRequired = false)]
        public ProductDiscountMetaSetData Discounts { get; set; }
        /// <summary>
        /// The setter is private, so code outside the class can read Calculation and fill it but
        /// cannot replace it. The data contract serializer still assigns it during deserialization.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculation { get; private set; }
        [DataMember(IsRequired = false)]
        public bool UseLocalId { get; set; }

    }

    /// <summary>
    /// Beschreibt für einen ProductDiscount-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    public partial class ProductDiscountMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbProductDiscount eine Kopie der Werte im ProductDiscount-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbProductDiscount { get; set; }
        /// <summary>
        /// The same private-setter rule applies as in ProductCalculationMetaSetData. The
        /// constructor below supplies the instance.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculation { get; private set; }
        [DataMember(IsRequired = false)]
        public bool UseLocalId { get; set; }

        public ProductDiscountMetaSetData()
        {
            dbProductDiscount = new List<object>();
            // Because the setter is private, outside code cannot provide a Calculation of its own.
            // Creating it here means objects built in code start with a non-null instance that
            // callers fill in place.
            Calculation = new CalculationMetaSetData();
        }
    }

    /// <summary>
    /// Beschreibt für einen ProductAssignmentName-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class ProductAssignmentNameMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbProductAssignmentName eine Kopie der Werte im ProductAssignmentName-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbProductAssignmentName { get; set; }

        /// <summary>
        /// Only dbProductAssignmentName is created.
        /// </summary>
        public ProductAssignmentNameMetaSetData()
        {
            dbProductAssignmentName = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen ProductText-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class ProductTextMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbProductText eine Kopie der Werte im ProductText-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbProductText { get; set; }

        /// <summary>
        /// Only dbProductText is created.
        /// </summary>
        public ProductTextMetaSetData()
        {
            dbProductText = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen belravelHistoryEntry-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class belravelHistoryEntryMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbsceHistoryEntry eine Kopie der Werte im belravelHistoryEntry-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbsceHistoryEntry { get; set; }
        /// <summary>
        /// Document may be the DocumentMetaSetData whose HistoryEntries points here. Calculation
        /// can likewise be shared with other set data in the same graph.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentMetaSetData Document { get; set; }
        [DataMember(IsRequired = false)]
        public CalculationMetaSetData Calculation { get; set; }

        /// <summary>
        /// Creates only dbsceHistoryEntry. Document and Calculation stay null.
        /// </summary>
        public belravelHistoryEntryMetaSetData()
        {
            dbsceHistoryEntry = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen belravelPhase-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class belravelPhaseMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbscePhase eine Kopie der Werte im belravelPhase-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbscePhase { get; set; }
        /// <summary>
        /// This is the back link to DocumentMetaSetData.Phases.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentMetaSetData Document { get; set; }

        /// <summary>
        /// Creates only dbscePhase. Document stays null.
        /// </summary>
        public belravelPhaseMetaSetData()
        {
            dbscePhase = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen belravelText-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class belravelTextMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbsceText eine Kopie der Werte im belravelText-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbsceText { get; set; }
        /// <summary>
        /// This is the back link to DocumentMetaSetData.HeaderTexts.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentMetaSetData Document { get; set; }

        /// <summary>
        /// Creates only dbsceText. Document stays null.
        /// </summary>
        public belravelTextMetaSetData()
        {
            dbsceText = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Workflow-Datensatz die Werte, die gesetzt werden sollen. 
    /// Hier sind alle Referenzen möglich, die Daten darf es also schon geben
    /// </summary>
    [DataContract( IsReference = true )]
    public class WorkflowMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbWorkflow eine Kopie der Werte im Workflow-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<object> dbWorkflow { get; set; }
        /// <summary>
        /// This is the back link to DocumentMetaSetData.Workflow.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentMetaSetData ActualDocument { get; set; }

        /// <summary>
        /// Creates only dbWorklist's counterpart dbWorkflow. ActualDocument stays null.
        /// </summary>
        public WorkflowMetaSetData()
        {
            dbWorkflow = new List<object>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Worklist-Datensatz die Werte, die gesetzt werden sollen
    /// </summary>
    [DataContract( IsReference = true )]
    public class WorklistMetaSetData
    {
        /// <summary>
        /// Bei In-Insert-Operationen enthält dbWorklist eine Kopie der Werte im Worklist-Datensatz, 
        /// sobald der Datensatz an die Datenbank geschickt wird. Bei Loops werden im Anschluß die WErte
        /// kopiert und in die ursprünglichen Datensätze zurückgeschrieben.
        /// </summary>
        [DataMember( IsRequired = false )]
        public List<object> dbWorklist { get; set; }

        /// <summary>
        /// Only dbWorklist is created.
        /// </summary>
        public WorklistMetaSetData()
        {
            dbWorklist = new List<object>();
        }
    }

    // Benutzerdefinierte Spaltenauswahl

    [DataContract( IsReference = true )]
    public class ColumnChooserProfile
    {
        [DataMember]
        public int ColumnChooserProfileId { get; set; }

        /// <summary>
        /// GroupId and Group are independent auto-properties. Setting one never updates the other,
        /// so code that builds a profile has to keep both in step.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Every profile built in code gets its own ObjectContext. A deserialized profile holds
        /// only the serialized Context, because the constructor is skipped.
        /// </summary>
        public ColumnChooserProfile()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract( IsReference = true )]
    public class ColumnChooserProfileSource
    {
        [DataMember]
        public int SourceId { get; set; }

        /// <summary>
        /// ColumnChooserProfileId and ColumnChooserProfile are not synchronized here, just like
        /// GroupId and Group on the profile.
        /// </summary>
        [DataMember]
        public int ColumnChooserProfileId { get; set; }

        [DataMember]
        public ColumnChooserProfile ColumnChooserProfile { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// An unset enum property holds the member with value 0.
        /// </summary>
        [DataMember]
        public ColumnFieldSourceTypes FieldSourceType { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        public ColumnChooserProfileSource()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract( IsReference = true )]
    public class ColumnChooserProfileField
    {
        [DataMember]
        public int ProfileFieldId { get; set; }

        /// <summary>
        /// ProfileSourceId and ProfileSource, like Fieldname and Field, are separate pairs. Nothing
        /// here derives one member of a pair from the other.
        /// </summary>
        [DataMember]
        public int ProfileSourceId { get; set; }

        [DataMember]
        public ColumnChooserProfileSource ProfileSource { get; set; }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public ColumnField Field { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        public ColumnChooserProfileField()
        {
            Context = new ObjectContext();
        }
    }

    public partial class ColumnChooserUserView
    {
        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Document Document { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public ColumnField Field { get; set; }

        /// <summary>
        /// Because this is nullable, a view entry need not name a calculation. Calculation is a
        /// separate property and is not loaded from this id.
        /// </summary>
        [DataMember]
        public Int32? CalculationId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public DateTime? DateCreated { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Only Context is created. Document, User, Field and Calculation stay null until they are
        /// assigned.
        /// </summary>
        public ColumnChooserUserView()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract( IsReference = true )]
    public class ColumnField
    {
        /// <summary>
        /// Other types refer to a field both by a name string and by a ColumnField object. Nothing
        /// links FieldName to those strings automatically.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public ColumnFieldSourceTypes FieldSource { get; set; }

        [DataMember]
        public string FieldIdentifier { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        public ColumnField()
        {
            Context = new ObjectContext();
        }
    }



    [DataContract( IsReference = true )]
    public class ColumnMappingField
    {
        [DataMember]
        public int MappingFieldId { get; set; }

        /// <summary>
        /// The source and the destination each come as an id, a ColumnMappingSource, a field name
        /// and a ColumnField. None of these is derived from another here, so a mapping must set all
        /// eight consistently.
        /// </summary>
        [DataMember]
        public int SourceMappingSourceId { get; set; }

        [DataMember]
        public ColumnMappingSource SourceMappingSource { get; set; }

        [DataMember]
        public int DestinationMappingSourceId { get; set; }

        [DataMember]
        public ColumnMappingSource DestinationMappingSource { get; set; }

        [DataMember]
        public string SourceFieldname { get; set; }

        [DataMember]
        public ColumnField SourceField { get; set; }

        [DataMember]
        public string DestinationFieldname { get; set; }

        [DataMember]
        public ColumnField DestinationField { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        public ColumnMappingField()
        {
            Context = new ObjectContext();
        }
    }

    /// <summary>
    /// Beschreibt für einen Document-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    public partial class Document
    {
        /// <summary>
        /// This part of Document has no constructor. The id lists and BindingLists below are not
        /// created here and can be null when first read.
        /// </summary>
        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Int32 WorkflowId { get; set; }

        [DataMember]
        public Workflow Workflow { get; set; }

        [DataMember]
        public string RevisionComment { get; set; }

        [DataMember]
        public String RevisionName { get; set; }

        [DataMember]
        public String ProjectNumber { get; set; }

        [DataMember]
        public String ProjectName { get; set; }

        [DataMember]
        public String ProjectNote { get; set; }

        [DataMember]
        public DateTime? ValidUntil { get; set; }

        /// <summary>
        /// DateCreated is not nullable, so an unset document carries DateTime.MinValue rather than
        /// null. DateModified, ValidUntil and DateLocked are nullable.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public String UsernameCreated { get; set; }

        [DataMember]
        public String UsernameModified { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public User UserModified { get; set; }

        /// <summary>
        /// Each id list sits beside its matching object list, such as AssignmentIds with
        /// Assignments or CalculationIds with Calculations. They are separate properties, and
        /// nothing here keeps their contents in step. HeaderTexts has no id list.
        /// </summary>
        [DataMember]
        public List<int> AssignmentIds { get; set; }

        [DataMember]
        public BindingList<DocumentAssignment> Assignments { get; set; }

        [DataMember]
        public List<int> CalculationIds { get; set; }

        [DataMember]
        public BindingList<Calculation> Calculations { get; set; }

        [DataMember]
        public List<int> AddressIds { get; set; }

        [DataMember]
        public BindingList<belravelAddress> Addresses { get; set; }

        [DataMember]
        public List<int> PhaseIds { get; set; }

        [DataMember]
        public BindingList<belravelPhase> Phases { get; set; }

        [DataMember]
        public List<int> HistoryEntryIds { get; set; }

        [DataMember]
        public BindingList<belravelHistoryEntry> HistoryEntries { get; set; }

        [DataMember]
        public BindingList<belravelText> HeaderTexts { get; set; }

        /// <summary>
        /// Because LockId is nullable, a document can carry no lock id. Lock, UsernameLocked,
        /// UserLocked and DateLocked are separate properties and are not updated from it.
        /// </summary>
        [DataMember]
        public Int32? LockId { get; set; }

        [DataMember]
        public DocumentLock Lock { get; set; }

        [DataMember]
        public List<int> LockHistoryIds { get; set; }

        [DataMember]
        public BindingList<DocumentLock> LockHistory { get; set; }

        [DataMember]
        public String UsernameLocked { get; set; }

        [DataMember]
        public User UserLocked { get; set; }

        [DataMember]
        public DateTime? DateLocked { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

    }

    /// <summary>
    /// Beschreibt für einen Assignment-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    public partial class Assignment
    {
        [DataMember]
        public int AssignmentId { get; set; }

        [DataMember]
        public AssignmentRights Right { get; set; }

        /// <summary>
        /// SourceGroupId and TargetGroupId are nullable, so an assignment may lack either group.
        /// TargetUsername is a separate string and can be set independently of the target group.
        /// </summary>
        [DataMember]
        public Nullable<Int32> SourceGroupId { get; set; }

        [DataMember]
        public Group SourceGroup { get; set; }

        [DataMember]
        public Nullable<Int32> TargetGroupId { get; set; }

        [DataMember]
        public Group TargetGroup { get; set; }

        [DataMember]
        public String TargetUsername { get; set; }

        [DataMember]
        public User TargetUser { get; set; }

        [DataMember]
        public DateTime? DateDeadline { get; set; }

        [DataMember]
        public String Message { get; set; }

        [DataMember]
        public String UsernameRequested { get; set; }

        [DataMember]
        public User UserRequested { get; set; }

        /// <summary>
        /// DateRequested is the only non-nullable date here. It defaults to DateTime.MinValue if
        /// never set, while the approval, decline and acceptance dates stay null.
        /// </summary>
        [DataMember]
        public DateTime DateRequested { get; set; }

        [DataMember]
        public String UsernameApproving { get; set; }

        [DataMember]
        public User UserApproving { get; set; }

        [DataMember]
        public DateTime? DateApproved { get; set; }

        /// <summary>
        /// This has three states, and null is distinct from false.
        /// </summary>
        [DataMember]
        public Boolean? ApproverAccepted { get; set; }

        [DataMember]
        public String UsernameDeclined { get; set; }

        [DataMember]
        public User UserDeclined { get; set; }

        [DataMember]
        public DateTime? DateDeclined { get; set; }

        [DataMember]
        public String DeclineMessage { get; set; }

        [DataMember]
        public String UsernameAccepted { get; set; }

        [DataMember]
        public User UserAccepted { get; set; }

        [DataMember]
        public DateTime? DateAccepted { get; set; }

        /// <summary>
        /// Status is an enum and holds the member with value 0 until set. It is not derived from
        /// the date or user fields.
        /// </summary>
        [DataMember]
        public AssignmentStatuses Status { get; set; }

        [DataMember]
        public BindingList<AssignmentClassifications> Classifications { get; set; }

        [DataMember]
        public List<int> FileIds { get; set; }

        [DataMember]
        public BindingList< File> Files { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Creates Context, Classifications, FileIds and Files. FileIds and Files both start empty
        /// and are not linked to each other.
        /// </summary>
        public Assignment()
        {
            Context = new ObjectContext();

            Classifications = new BindingList<AssignmentClassifications>();

            FileIds = new List<int>();
            Files = new BindingList< File>();
        }
    }

    /// <summary>
    /// Beschreibt für einen Assignment-Datensatz, welche Felder abgefragt werden sollen
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentDocument : Assignment
    {
        [DataMember]
        public Document Document { get; set; }

        /// <summary>
        /// DocumentId and WorklistId are non-nullable Int32 values, so they are 0 when unset while
        /// Document and Worklist stay null. The base constructor still creates the Assignment
        /// collections.
        /// </summary>
        [DataMember]
        public Int32 DocumentId { get; set; }

        [DataMember]
        public WorklistDocument Worklist { get; set; }

        [DataMember]
        public Int32 WorklistId { get; set; }
    }
}
