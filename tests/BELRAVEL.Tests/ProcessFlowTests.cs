/*
 * Checks the ProcessFlow model types in two ways: DataContractSerializer round trips and their own
 * clone methods. RoundTrip writes a graph to memory and reads it back as a new graph. The tests
 * then use Assert.Same to prove that shared objects and back references come back as single
 * instances, and that subtypes read through a base type keep their runtime type. The clone tests
 * fill a Calculation by reflection through SampleValue and compare the copy property by property.
 * They also check that each copy gets its own Context object carrying the same state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using Xunit;
using ProcessFlowFile = Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.File;

namespace BELRAVEL.Tests
{
    public class ProcessFlowTests
    {
        /// <summary>
        /// The serializer is built for the static type T, not the runtime type, so a subtype read
        /// through a base type only comes back if that base declares it as known. The stream must
        /// be rewound to position 0 because WriteObject leaves it at its end, and ReadObject would
        /// otherwise find no data.
        /// </summary>
        private static T RoundTrip<T>(T graph)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, graph);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        // J13: a document with products, a calculation with discounts and an address with contact and communication
        // comes back from DataContractSerializer as one graph: every object once, every back reference to it.
        [Fact]
        public void DocumentGraphSurvivesDataContractRoundTrip()
        {
            var doc = new Document { DocumentId = 5, ProjectNumber = "P-1" };
            var calculation = new Calculation { CalculationId = 9, Name = "Angebot", Document = doc };
            // The discount and the calculation point at each other, so the graph has a cycle;
            // DataContractSerializer can only write it when these types preserve object
            // references, otherwise writing fails.
            calculation.Discounts.Add(new CalculationDiscount { Calculation = calculation, Name = "Rabatt", ValuePercentage = 10 });
            doc.Calculations.Add(calculation);
            var address = new belravelAddress(belravelAddressTypes.SO) { Name1 = "Acme" };
            // AddContact returns the new contact, so AddCommunication chains onto it; the
            // assertions below require the contact's Parent to be the address and the
            // communication's Parent to be the contact.
            address.AddContact(belravelContactTypes.SC).AddCommunication(belravelComTypes.TEL, "0711");
            doc.Addresses.Add(address);
            var parent = new Product { ProductId = 1, Document = doc, ArticleNumber = "A-1" };
            var child = new Product { ProductId = 2, Document = doc, ParentProduct = parent };
            parent.ChildProducts.Add(child);
            var productCalculation = new ProductCalculation { Product = parent, Calculation = calculation, PositionNetPrice = 99.5m };
            productCalculation.Discounts.Add(new ProductDiscount { ProductCalculation = productCalculation, Calculation = calculation, ValuePercentage = 5m });
            parent.ProductCalculations.Add(productCalculation);

            // Only the two products are passed in; the document, calculation, discounts and
            // address are reached through their properties, so finding them once each after the
            // read shows references are kept across the whole graph.
            List<Product> products = RoundTrip(new List<Product> { parent, child });

            Product readParent = products[0], readChild = products[1];
            Document readDoc = readParent.Document;
            // Scalar members, including the decimal price, are compared as one array so a single
            // assert covers them all.
            Assert.Equal(new object[] { 5, "P-1", "A-1", 99.5m }, new object[] { readDoc.DocumentId, readDoc.ProjectNumber, readParent.ArticleNumber, readParent.ProductCalculations[0].PositionNetPrice });
            // Assert.Same checks identity: the child in the parent's list must be the very object
            // read as the second list element, not a second copy.
            Assert.Same(readChild, readParent.ChildProducts.Single());
            Assert.Same(readParent, readChild.ParentProduct);
            Assert.Same(readDoc, readChild.Document);
            Calculation readCalculation = readDoc.Calculations.Single();
            Assert.Same(readDoc, readCalculation.Document);
            Assert.Same(readCalculation, readCalculation.Discounts.Single().Calculation);
            ProductCalculation readProductCalculation = readParent.ProductCalculations.Single();
            Assert.Same(readCalculation, readProductCalculation.Calculation);
            Assert.Same(readProductCalculation, readProductCalculation.Discounts.Single().ProductCalculation);
            belravelContact readContact = readDoc.Addresses.Single().Contacts.Single();
            Assert.Same(readDoc.Addresses[0], readContact.Parent);
            Assert.Same(readContact, readContact.Communications.Single().Parent);
            // AddressHashID is compared with the value on the original address, so the read
            // address must report the same hash as the one written.
            Assert.Equal(new object[] { "Acme", address.AddressHashID, belravelContactTypes.SC, "0711" },
                new object[] { readDoc.Addresses[0].Name1, readDoc.Addresses[0].AddressHashID, readContact.Type, readContact.Communications[0].Value });
        }

        // Subtypes come back as themselves when read through their base type (known types on Assignment, Lock and File).
        [Fact]
        public void SubtypesAreReadBackThroughTheirBaseType()
        {
            var transaction = new AssignmentTransaction { Name = "T" };
            transaction.Assignments.Add(new AssignmentDocument { Document = new Document { DocumentId = 1 }, Transaction = transaction });
            transaction.Assignments.Add(new AssignmentCalculation { Calculation = new Calculation { CalculationId = 2 }, Transaction = transaction });
            transaction.Assignments.Add(new AssignmentProductAssignmentName { ProductAssignmentName = new ProductAssignmentName { Name = "N" }, Transaction = transaction });
            transaction.Files.Add(new FileDocument { Filename = "a.pdf", DocumentId = 3 });
            transaction.Files.Add(new FileAssignmentTransaction { Filename = "b.pdf", Transaction = transaction });

            // The list elements are declared through base types, so each element's runtime type
            // has to be resolved through the known types during the read.
            AssignmentTransaction read = RoundTrip(transaction);

            Assert.Equal(1, Assert.IsType<AssignmentDocument>(read.Assignments[0]).Document.DocumentId);
            Assert.Equal(2, Assert.IsType<AssignmentCalculation>(read.Assignments[1]).Calculation.CalculationId);
            Assert.Equal("N", Assert.IsType<AssignmentProductAssignmentName>(read.Assignments[2]).ProductAssignmentName.Name);
            // Every assignment's Transaction back reference must be the read transaction itself,
            // not a separate copy.
            Assert.All(read.Assignments, a => Assert.Same(read, a.Transaction));
            Assert.Equal(3, Assert.IsType<FileDocument>(read.Files[0]).DocumentId);
            Assert.Same(read, Assert.IsType<FileAssignmentTransaction>(read.Files[1]).Transaction);
            // Here T is the base type itself, so the serializer is built for Assignment, Lock or
            // File and each subtype can only be recognised through the known types its base
            // declares.
            Assert.Equal(4, Assert.IsType<AssignmentCalculation>(RoundTrip<Assignment>(new AssignmentCalculation { CalculationId = 4 })).CalculationId);
            Assert.Equal(6, Assert.IsType<DocumentLock>(RoundTrip<Lock>(new DocumentLock { DocumentId = 6 })).DocumentId);
            Assert.IsType<CalculationLock>(RoundTrip<Lock>(new CalculationLock()));
            Assert.IsType<ProductAssignmentNameLock>(RoundTrip<Lock>(new ProductAssignmentNameLock()));
            // ProcessFlowFile is the alias for the ProcessFlow File type, which would otherwise
            // clash with System.IO.File.
            Assert.Equal("c.pdf", Assert.IsType<FileDocument>(RoundTrip<ProcessFlowFile>(new FileDocument { Filename = "c.pdf" })).Filename);
        }

        // A worklist's assignment is one value, whether set through the subtype or through Worklist, and so it is serialized.
        [Fact]
        public void WorklistAssignmentIsOneValueThroughSubtypeAndBase()
        {
            var assignment = new AssignmentCalculation { CalculationId = 4 };
            var calculationWorklist = new WorklistCalculation { Assignment = assignment };
            var documentWorklist = new WorklistDocument();
            var documentAssignment = new AssignmentDocument { DocumentId = 1 };
            ((Worklist)documentWorklist).Assignment = documentAssignment;

            WorklistCalculation read = RoundTrip(calculationWorklist);

            // Both views of the calculation worklist return the same object, so the subtype
            // property and the base property share one stored value.
            Assert.Same(assignment, ((Worklist)calculationWorklist).Assignment);
            Assert.Same(documentAssignment, documentWorklist.Assignment);
            // After the round trip both views of the read object must still agree, so the value
            // was written and read as one member.
            Assert.Same(read.Assignment, ((Worklist)read).Assignment);
            Assert.Equal(4, read.Assignment.CalculationId);
        }

        // The Add methods of the meta data take the object given (a new one only without), and hang it on the document.
        [Fact]
        public void DocumentMetaSetDataAddsTheGivenParts()
        {
            var meta = new DocumentMetaSetData();
            var phases = new belravelPhaseMetaSetData();
            var addresses = new belravelAddressMetaSetData();
            var history = new belravelHistoryEntryMetaSetData();
            var files = new FileDocumentMetaSetData();

            // Each Add method returns the object passed in; all four are checked in one assert.
            Assert.Equal(new object[] { phases, addresses, history, files },
                new object[] { meta.AddPhases(phases), meta.AddAddresses(addresses), meta.AddHistoryEntries(history), meta.AddFiles(files) });
            Assert.Equal(new object[] { phases, addresses, history, files }, new object[] { meta.Phases, meta.Addresses, meta.HistoryEntries, meta.Files });
            // Every part's Document back reference is the meta object that added it.
            Assert.All(new[] { phases.Document, addresses.Document, history.Document, files.Document }, d => Assert.Same(meta, d));
            // Called without an argument, AddPhases creates a new part, so the result differs from
            // the one added before.
            Assert.NotSame(phases, meta.AddPhases());
        }

        // DocumentFlag and DocumentFlagRule keep IsReference: a flag shared by two products and referenced by its own rule,
        // and a rule listed by two flags, stay one object each.
        [Fact]
        public void SharedDocumentFlagStaysOneObject()
        {
            var flag = new DocumentFlag { FlagId = 3, Name = "Express", Rules = new BindingList<DocumentFlagRule>() };
            flag.Rules.Add(new DocumentFlagRule { RuleID = 4, Flag = flag, FilterCondition = "A*" });
            var first = new Product { ProductId = 1 };
            var second = new Product { ProductId = 2 };
            first.DocumentFlags.Add(flag);
            second.DocumentFlags.Add(flag);
            second.DocumentFlagRelations.Add(new DocumentFlagRelation { DocumentFlag = flag, Product = second });
            // The second flag lists the same rule instance although that rule's Flag points at the
            // first flag, so one rule is shared by two flags.
            var other = new DocumentFlag { FlagId = 5, Rules = new BindingList<DocumentFlagRule> { flag.Rules[0] } };
            second.DocumentFlags.Add(other);

            List<Product> read = RoundTrip(new List<Product> { first, second });

            DocumentFlag readFlag = read[0].DocumentFlags.Single();
            // The flag reached through the first product's list and the second product's list must
            // be one object.
            Assert.Same(readFlag, read[1].DocumentFlags[0]);
            Assert.Same(readFlag.Rules.Single(), read[1].DocumentFlags[1].Rules.Single());
            Assert.Same(readFlag, read[1].DocumentFlagRelations.Single().DocumentFlag);
            Assert.Same(read[1], read[1].DocumentFlagRelations[0].Product);
            // The cycle from flag to rule and back to the flag is rebuilt onto the same read flag.
            Assert.Same(readFlag, readFlag.Rules.Single().Flag);
            Assert.Equal("A*", readFlag.Rules[0].FilterCondition);
        }

        // GetClone copies every property of a calculation (lists by reference) but gives the copy its own context;
        // AssignClone writes every property of the copy back.
        [Fact]
        public void CalculationCloneCopiesEveryPropertyAndAssignCloneWritesThemBack()
        {
            // Context is left out of the property list because it is checked separately: the copy
            // must get a different Context object with the same state.
            PropertyInfo[] properties = typeof(Calculation).GetProperties().Where(p => p.Name != "Context").ToArray();
            var original = new Calculation();
            int n = 0;
            // Every listed property needs a public setter, or SetValue throws; n increases per
            // property so each one gets a distinct value, for example 3 or "value 3" for the
            // third.
            foreach (PropertyInfo property in properties)
            {
                property.SetValue(original, SampleValue(property.PropertyType, ++n));
            }
            // The state is set after filling so the test can see it carried over to the copy.
            original.Context.State = ObjectStates.Modified;

            Calculation clone = original.GetClone();
            // object.Equals compares numbers, strings and dates by value and other objects such as
            // lists by reference unless their type overrides it, so a match on a list means the
            // clone holds the same list object.
            Assert.All(properties, p => Assert.True(Equals(p.GetValue(original), p.GetValue(clone)), p.Name));
            Assert.NotSame(original.Context, clone.Context);
            Assert.Equal(ObjectStates.Modified, clone.Context.State);

            var target = new Calculation();
            // AssignClone fills a fresh Calculation from the clone; comparing against the original
            // shows the values survive two copies.
            target.AssignClone(clone);
            Assert.All(properties, p => Assert.True(Equals(p.GetValue(original), p.GetValue(target)), p.Name));
            Assert.Equal(ObjectStates.Modified, target.Context.State);
            // The target keeps its own Context; only the state is taken over.
            Assert.NotSame(clone.Context, target.Context);
        }

        /// <summary>
        /// Returns a value of the property's type, derived from n for common primitives and made by
        /// the parameterless constructor otherwise. Nullable types are unwrapped first, so an int?
        /// property gets n. For n = 4 a double gets 4.5 and a DateTime the base date plus four
        /// days. The fallback passes the unwrapped type, so a Nullable of an unlisted type gets
        /// null.
        /// </summary>
        private static object SampleValue(Type type, int n)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(string)) return "value " + n;
            if (plain == typeof(int)) return n;
            if (plain == typeof(bool)) return true;
            if (plain == typeof(double)) return n + 0.5;
            if (plain == typeof(DateTime)) return new DateTime(2020, 1, 1).AddDays(n);
            return Activator.CreateInstance(type);
        }

        // DocumentFlag.GetClone copies the flag with new rule objects (and their ids), each with its own context.
        [Fact]
        public void DocumentFlagCloneCopiesItsRules()
        {
            var doc = new Document();
            var user = new User();
            var flag = new DocumentFlag
            {
                FlagId = 3, Name = "Express", Note = "n", OrderNo = 2, Document = doc, DocumentId = 7, StopAssignmentIfRuleApply = true,
                DateCreated = new DateTime(2020, 5, 6), UsernameCreated = "eva", UserCreated = user, Rules = new BindingList<DocumentFlagRule>()
            };
            // The flag is Added and the rule Modified, so each object's state can be checked on
            // its own copy.
            flag.Context.State = ObjectStates.Added;
            var field = new ColumnField();
            var rule = new DocumentFlagRule { RuleID = 11, Field = field, Flag = flag, FlagId = 3, FilterCondition = "A*", OrderNo = 1 };
            rule.Context.State = ObjectStates.Modified;
            flag.Rules.Add(rule);

            DocumentFlag clone = flag.GetClone();

            // Scalar values are copied, and the reference members point at the original document
            // and user.
            Assert.Equal(new object[] { 3, "Express", "n", 2, doc, 7, true, new DateTime(2020, 5, 6), "eva", user, ObjectStates.Added },
                new object[] { clone.FlagId, clone.Name, clone.Note, clone.OrderNo, clone.Document, clone.DocumentId, clone.StopAssignmentIfRuleApply, clone.DateCreated, clone.UsernameCreated, clone.UserCreated, clone.Context.State });
            Assert.NotSame(flag.Context, clone.Context);
            DocumentFlagRule clonedRule = clone.Rules.Single();
            // The rule is a new object, yet the expected values show its Flag still points at the
            // original flag, not at the clone.
            Assert.NotSame(rule, clonedRule);
            Assert.Equal(new object[] { 11, field, flag, 3, "A*", 1, ObjectStates.Modified },
                new object[] { clonedRule.RuleID, clonedRule.Field, clonedRule.Flag, clonedRule.FlagId, clonedRule.FilterCondition, clonedRule.OrderNo, clonedRule.Context.State });
            Assert.NotSame(rule.Context, clonedRule.Context);
            // RuleIds lists the ids of the clone's rules, here the single rule 11.
            Assert.Equal(new[] { 11 }, clone.RuleIds);
        }
    }
}
