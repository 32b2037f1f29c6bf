/*
 * Exercises the belravel document model: deep cloning with every copy linked to its copied parent,
 * change tracking of every tracked property, Delete, the list setters, hash ids and Load. It also
 * covers mapping a header discount to a calculation discount, cloning the finance data and the
 * description texts. The change-tracking test finds its classes and properties by reflection, so
 * new model classes and properties are checked without being listed. OtherValue supplies a value
 * of each property type that differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using Xunit;
using PropertyChangedEventArgs = Torrilix.Utilities.BRITETEC.BELRAVEL.PropertyChangedEventArgs;
using PropertyChangedEventHandler = Torrilix.Utilities.BRITETEC.BELRAVEL.PropertyChangedEventHandler;

namespace BELRAVEL.Tests
{
    public class DocumentModelTests
    {
        // J12: a document built through the Add methods is cloned in depth, every copy hangs on the copy of its parent.
        [Fact]
        public void DocumentIsClonedInDepth()
        {
            var doc = new belravelDocument();
            doc.Head.Project.ProjectNumber = "P-1";
            belravelAddress address = doc.Head.AddressData.AddAddress(belravelAddressTypes.SO);
            address.Name1 = "Acme";
            belravelContact contact = address.AddContact(belravelContactTypes.SC);
            contact.Lastname = "Muster";
            contact.AddCommunication(belravelComTypes.TEL, "0711 1");
            doc.Head.PhasesData.AddPhase().Name = "Phase 1";
            belravelHistoryEntry entry = doc.Head.HistoryData.AddHistoryEntry();
            entry.Comment = "created";
            // The target is the address's hash string, so the clone check at 521 can see that hash
            // ids are carried over as they are.
            entry.TargetElementIdentifier = address.AddressHashID;
            entry.ProcessFlowId = 5;
            entry.ProcessFlowDocumentId = 6;
            doc.Head.VendorCommunicationData.AddVendorCommunication("V1", belravelAddressTypes.SH);
            belravelPrintingContact printingContact = doc.Printing.PrintingHead.PrintingAddressData.AddPrintingAddress(belravelAddressTypes.SO).AddPrintingContact(belravelContactTypes.SC);
            printingContact.ProcessFlowContactId = 3;
            // The printing contact points at the original contact; at 526 the copy's
            // ProcessFlowContact is compared by Equals against that original contact, not against
            // the copied contact.
            printingContact.ProcessFlowContact = contact;
            doc.Head.HeaderTextData.AddText().AddTextTranslation().Value = "Angebot";
            doc.Head.HeaderDiscountData.AddHeaderDiscount().Name = "Projektrabatt";
            doc.Head.Finance.Currency = "CHF";

            // Every assertion below reads from the copy and checks both values and the Parent link
            // of each copied element.
            belravelDocument copy = doc.Clone();

            Assert.Same(copy, copy.Head.Parent);
            Assert.Equal("P-1", copy.Head.Project.ProjectNumber);
            belravelAddress copiedAddress = copy.Head.AddressData.Addresses.Single();
            Assert.NotSame(address, copiedAddress);
            Assert.Same(copy.Head.AddressData, copiedAddress.Parent);
            // The copied address keeps the original's AddressHashID rather than getting a new one.
            Assert.Equal(new object[] { belravelAddressTypes.SO, "Acme", address.AddressHashID },
                new object[] { copiedAddress.Type, copiedAddress.Name1, copiedAddress.AddressHashID });
            belravelContact copiedContact = copiedAddress.Contacts.Single();
            Assert.NotSame(contact, copiedContact);
            Assert.Same(copiedAddress, copiedContact.Parent);
            Assert.Equal(new object[] { belravelContactTypes.SC, "Muster", contact.ContactHashID },
                new object[] { copiedContact.Type, copiedContact.Lastname, copiedContact.ContactHashID });
            belravelCommunication copiedCommunication = copiedContact.Communications.Single();
            Assert.Same(copiedContact, copiedCommunication.Parent);
            Assert.Equal("0711 1", copiedCommunication.Value);
            Assert.Equal("Phase 1", copy.Head.PhasesData.Phases.Single().Name);
            belravelHistoryEntry copiedEntry = copy.Head.HistoryData.HistoryEntries.Single();
            Assert.Equal(new object[] { "created", address.AddressHashID, 5, 6 },
                new object[] { copiedEntry.Comment, copiedEntry.TargetElementIdentifier, copiedEntry.ProcessFlowId, copiedEntry.ProcessFlowDocumentId });
            Assert.Equal("V1", copy.Head.VendorCommunicationData.VendorCommunications.Single().Vendor);
            belravelPrintingAddress copiedPrinting = copy.Printing.PrintingHead.PrintingAddressData.PrintingAddresses.Single();
            belravelPrintingContact copiedPrintingContact = copiedPrinting.PrintingContacts.Single();
            Assert.Equal(new object[] { belravelAddressTypes.SO, belravelContactTypes.SC, 3, contact },
                new object[] { copiedPrinting.AddressType, copiedPrintingContact.ContactType, copiedPrintingContact.ProcessFlowContactId, copiedPrintingContact.ProcessFlowContact });
            Assert.Equal("Angebot", copy.Head.HeaderTextData.Texts.Single().TextTranslations.Single().Value);
            Assert.Same(copy.Head, copy.Head.HeaderTextData.Parent);
            Assert.Equal("Projektrabatt", copy.Head.HeaderDiscountData.HeaderDiscounts.Single().Name);
            Assert.Equal("CHF", copy.Head.Finance.Currency);
        }

        // Every tracked property of every model class: a change on an unchanged object raises its own event and
        // ObjectChanged, records the old value once in its own history and marks the object modified;
        // an object in another state (Added) raises the events but records nothing.
        [Fact]
        public void TrackedPropertiesRaiseTheirEventsAndRecordTheirHistory()
        {
            // A model class here means a type in the model namespace that has a Context property
            // of type belravelObjectContext and a public parameterless constructor, which
            // Activator.CreateInstance needs.
            Type[] modelTypes = typeof(belravelDocument).Assembly.GetTypes()
                .Where(t => t.Namespace == "Torrilix.Utilities.BRITETEC.BELRAVEL" && t.GetProperty("Context")?.PropertyType == typeof(belravelObjectContext)
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .ToArray();
            int checkedProperties = 0;
            foreach (Type type in modelTypes)
            {
                // A tracked property is writable and has both a matching <Name>History property
                // and a <Name>Changed event.
                foreach (PropertyInfo property in type.GetProperties().Where(p => p.CanWrite && type.GetProperty(p.Name + "History") != null && type.GetEvent(p.Name + "Changed") != null))
                {
                    // Each property is run on a fresh object once as Unchanged, where the change
                    // must be recorded, and once as Added, where it must not.
                    foreach (belravelObjectStates state in new[] { belravelObjectStates.Unchanged, belravelObjectStates.Added })
                    {
                        object item = Activator.CreateInstance(type);
                        object oldValue = property.GetValue(item);
                        object newValue = OtherValue(property.PropertyType, oldValue);
                        ((belravelObjectContext)type.GetProperty("Context").GetValue(item)).State = state;
                        var raised = new List<string>();
                        // The handler logs "own" only when the event carries the old value, the
                        // new value and the changed object itself, and "wrong args" otherwise.
                        type.GetEvent(property.Name + "Changed").AddEventHandler(item, new PropertyChangedEventHandler((s, e) =>
                            raised.Add(Equals(e.OldValue, oldValue) && Equals(e.NewValue, newValue) && e.belravelObject == item ? "own" : "wrong args")));
                        // Some model classes have no ObjectChanged event; the null check skips
                        // them, and the expected list at 565 then holds only "own".
                        type.GetEvent("ObjectChanged")?.AddEventHandler(item, new ObjectChangedEventHandler((s, e) => raised.Add(e.belravelObject == item ? "object" : "wrong object")));

                        property.SetValue(item, newValue);
                        // The same value is set twice: the expected single "own" (and single
                        // "object") and the history count of 1 require the second, unchanged
                        // assignment to raise nothing and record nothing.
                        property.SetValue(item, newValue);

                        string where = type.Name + "." + property.Name + " in state " + state;
                        Assert.True(Equals(newValue, property.GetValue(item)), where);
                        Assert.True(raised.SequenceEqual(type.GetEvent("ObjectChanged") == null ? new[] { "own" } : new[] { "own", "object" }), where + ": " + string.Join(",", raised));
                        var history = (BindingList<belravelElementHistory>)type.GetProperty(property.Name + "History").GetValue(item);
                        var context = (belravelObjectContext)type.GetProperty("Context").GetValue(item);
                        if (state == belravelObjectStates.Unchanged)
                        {
                            // The one history entry holds the value from before the change, and
                            // the object moves from Unchanged to Modified.
                            Assert.True(history.Count == 1 && Equals(history[0].Value, oldValue), where);
                            Assert.True(context.State == belravelObjectStates.Modified, where);
                        }
                        else
                        {
                            // An Added object stays Added and keeps an empty history even though
                            // both events were raised.
                            Assert.True(history.Count == 0 && context.State == belravelObjectStates.Added, where);
                        }
                    }
                    checkedProperties++;
                }
            }
            // The lower bound of 48 makes the test fail if the reflection filters stop matching
            // properties, which would otherwise pass with nothing checked.
            Assert.True(checkedProperties >= 48, checkedProperties.ToString());
        }

        /// <summary>
        /// Returns a value of the property's type that differs from current; nullable types are
        /// unwrapped first, and any other type throws so that a new property type fails the test
        /// instead of being skipped.
        /// </summary>
        private static object OtherValue(Type type, object current)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            // String concatenation treats null as empty, so a null current value gives "changed"
            // and "x" gives "xchanged".
            if (plain == typeof(string)) return current + "changed";
            // Fixed values for dates and numbers; these only count as a change while the
            // property's default differs from them.
            if (plain == typeof(DateTime)) return new DateTime(2020, 2, 3);
            if (plain == typeof(double)) return 12.5;
            if (plain == typeof(decimal)) return 19.5m;
            if (plain == typeof(int)) return 42;
            // Takes the last enum member that differs from current; for members A, B, C with
            // current C this gives B, and an enum with a single member makes Last throw.
            if (plain.IsEnum) return Enum.GetValues(plain).Cast<object>().Last(v => !v.Equals(current));
            throw new NotSupportedException(type.FullName);
        }

        // Delete() takes an element out of its parent (with everything below it) and unlinks it; a contact's
        // ProcessFlow id is kept for the deletion; deleting a part of the head gives a fresh empty part.
        [Fact]
        public void DeleteRemovesElementsFromTheirParents()
        {
            var doc = new belravelDocument();
            belravelAddress keep = doc.Head.AddressData.AddAddress(belravelAddressTypes.SH);
            belravelAddress address = doc.Head.AddressData.AddAddress(belravelAddressTypes.SO);
            belravelContact contact = address.AddContact(belravelContactTypes.SC);
            // The ProcessFlow id is expected in DeletedContactsIds once the contact is deleted
            // (checked at 623).
            contact.ProcessFlowID = 17;
            belravelCommunication communication = contact.AddCommunication(belravelComTypes.EMA, "a@b.c");
            belravelText text = doc.Head.HeaderTextData.AddText();
            belravelTextTranslation translation = text.AddTextTranslation();
            belravelPhase phase = doc.Head.PhasesData.AddPhase();
            belravelHeaderDiscount discount = doc.Head.HeaderDiscountData.AddHeaderDiscount();
            belravelVendorCommunication vendor = doc.Head.VendorCommunicationData.AddVendorCommunication("V", belravelAddressTypes.SO);
            belravelHistoryEntry entry = doc.Head.HistoryData.AddHistoryEntry();

            // The communication is deleted before its contact, so each removal from its own parent
            // is checked on its own.
            communication.Delete();
            contact.Delete();
            translation.Delete();
            phase.Delete();
            discount.Delete();
            vendor.Delete();
            entry.Delete();
            Assert.Empty(contact.Communications);
            Assert.Empty(address.Contacts);
            Assert.Equal(new[] { 17 }, address.DeletedContactsIds);
            Assert.Empty(text.TextTranslations);
            Assert.Empty(doc.Head.PhasesData.Phases);
            Assert.Empty(doc.Head.HeaderDiscountData.HeaderDiscounts);
            Assert.Empty(doc.Head.VendorCommunicationData.VendorCommunications);
            Assert.Empty(doc.Head.HistoryData.HistoryEntries);
            // Every deleted element is also unlinked: its Parent becomes null.
            Assert.All(new object[] { communication.Parent, contact.Parent, translation.Parent, phase.Parent, discount.Parent, vendor.Parent, entry.Parent }, Assert.Null);

            text.Delete();
            // Deleting the address also takes its contacts with it; only the SH address added
            // first is left.
            address.Delete();
            Assert.Empty(doc.Head.HeaderTextData.Texts);
            Assert.Same(keep, doc.Head.AddressData.Addresses.Single());

            // The old head is kept in a local variable because deleting it replaces doc.Head.
            belravelHead head = doc.Head;
            // Deleting a part of the head empties it, and the part that then sits in the head
            // still points at doc.Head as its parent.
            doc.Head.AddressData.Delete();
            Assert.Empty(doc.Head.AddressData.Addresses);
            Assert.Same(doc.Head, doc.Head.AddressData.Parent);
            // After Delete the document has a different, new head whose parent is the document.
            head.Delete();
            Assert.NotSame(head, doc.Head);
            Assert.Same(doc, doc.Head.Parent);
        }

        // The Set/Add-many methods hang every element on the new parent; history entries are numbered from 1 on.
        [Fact]
        public void SettingListsLinksEveryElementToItsParent()
        {
            var doc = new belravelDocument();
            var addresses = new BindingList<belravelAddress> { new belravelAddress(), new belravelAddress() };
            var contacts = new BindingList<belravelContact> { new belravelContact(), new belravelContact() };
            var communications = new[] { new belravelCommunication(), new belravelCommunication() };
            var phases = new BindingList<belravelPhase> { new belravelPhase(), new belravelPhase() };
            var texts = new BindingList<belravelText> { new belravelText(), new belravelText() };
            var translations = new BindingList<belravelTextTranslation> { new belravelTextTranslation() };
            var discounts = new BindingList<belravelHeaderDiscount> { new belravelHeaderDiscount(), new belravelHeaderDiscount() };
            var vendors = new BindingList<belravelVendorCommunication> { new belravelVendorCommunication(), new belravelVendorCommunication() };
            // The identifiers 9 and 3 are expected to be replaced: SetHistoryEntries numbers the
            // entries 1 and 2, and AddHistoryEntry then gives 3 (checked at 682).
            var entries = new BindingList<belravelHistoryEntry> { new belravelHistoryEntry { Identifier = 9 }, new belravelHistoryEntry { Identifier = 3 } };

            doc.Head.AddressData.SetAddresses(addresses);
            addresses[1].SetContacts(contacts);
            // AddCommunications is given a plain array rather than a BindingList.
            contacts[0].AddCommunications(communications);
            doc.Head.PhasesData.AddPhases(phases);
            doc.Head.HeaderTextData.SetTexts(texts);
            texts[0].AddTextTranslations(translations);
            doc.Head.HeaderDiscountData.SetHeaderDiscounts(discounts);
            doc.Head.VendorCommunicationData.AddVendorCommunications(vendors);
            doc.Head.HistoryData.SetHistoryEntries(entries);
            belravelHistoryEntry added = doc.Head.HistoryData.AddHistoryEntry();

            Assert.All(addresses, a => Assert.Same(doc.Head.AddressData, a.Parent));
            Assert.All(contacts, c => Assert.Same(addresses[1], c.Parent));
            Assert.All(contacts[0].Communications, c => Assert.Same(contacts[0], c.Parent));
            Assert.All(doc.Head.PhasesData.Phases, p => Assert.Same(doc.Head.PhasesData, p.Parent));
            Assert.All(doc.Head.HeaderTextData.Texts, t => Assert.Same(doc.Head.HeaderTextData, t.Parent));
            Assert.Same(texts[0], texts[0].TextTranslations.Single().Parent);
            Assert.All(doc.Head.HeaderDiscountData.HeaderDiscounts, d => Assert.Same(doc.Head.HeaderDiscountData, d.Parent));
            Assert.All(doc.Head.VendorCommunicationData.VendorCommunications, v => Assert.Same(doc.Head.VendorCommunicationData, v.Parent));
            // Order of the expected counts: contacts, communications, phases, texts, discounts,
            // translations, vendor communications, addresses; the final 2 shows the passed
            // addresses list still holds both elements after SetAddresses.
            Assert.Equal(new[] { 2, 2, 2, 2, 2, 1, 2, 2 }, new[] { contacts.Count, contacts[0].Communications.Count, doc.Head.PhasesData.Phases.Count,
                doc.Head.HeaderTextData.Texts.Count, doc.Head.HeaderDiscountData.HeaderDiscounts.Count, texts[0].TextTranslations.Count,
                doc.Head.VendorCommunicationData.VendorCommunications.Count, addresses.Count });
            Assert.Equal(new[] { 1, 2, 3 }, doc.Head.HistoryData.HistoryEntries.Select(e => e.Identifier));
            Assert.All(doc.Head.HistoryData.HistoryEntries, e => Assert.Same(doc.Head.HistoryData, e.Parent));
            Assert.Same(added, doc.Head.HistoryData.HistoryEntries.Last());
        }

        // Hash ids: addresses get a SHA1, contacts and phases an MD5 hash (lower-case hex); Load takes the
        // other address's values and contacts, its hash id only when asked.
        [Fact]
        public void HashIdsAreGeneratedAndLoadTakesThemOnlyWhenAsked()
        {
            var address = new belravelAddress();
            // 40 hex digits are the 160 bits of SHA1 and 32 hex digits the 128 bits of MD5, all
            // lower case.
            Assert.Matches(new Regex("^[0-9a-f]{40}$"), address.AddressHashID);
            Assert.Matches(new Regex("^[0-9a-f]{32}$"), new belravelContact().ContactHashID);
            Assert.Matches(new Regex("^[0-9a-f]{32}$"), new belravelPhase().PhaseHashID);
            // created one after the other, within the clock's resolution, they still differ
            Assert.Equal(100, Enumerable.Range(0, 100).Select(i => new belravelAddress().AddressHashID).Distinct().Count());
            Assert.Equal(100, Enumerable.Range(0, 100).Select(i => new belravelContact().ContactHashID).Distinct().Count());
            Assert.Equal(100, Enumerable.Range(0, 100).Select(i => new belravelPhase().PhaseHashID).Distinct().Count());

            // The source has type IN and its own SU contact, while the target already has an ES
            // contact.
            var source = new belravelAddress(belravelAddressTypes.IN) { AddressNumber = "4711", Name1 = "Acme", Street = "Weg", CountryCode = "DE", Country = "Germany", Source = "DB" };
            source.AddContact(belravelContactTypes.SU);
            string ownHash = address.AddressHashID;
            address.AddContact(belravelContactTypes.ES);

            // With false the target keeps its own hash id but takes the source's type and values;
            // its ES contact is replaced, leaving a single SU contact that is linked to the
            // target.
            address.Load(source, false);
            Assert.Equal(ownHash, address.AddressHashID);
            Assert.Equal(new object[] { belravelAddressTypes.IN, "4711", "Acme", "Weg", "DE", "Germany", "DB" },
                new object[] { address.Type, address.AddressNumber, address.Name1, address.Street, address.CountryCode, address.Country, address.Source });
            Assert.Equal(belravelContactTypes.SU, address.Contacts.Single().Type);
            Assert.Same(address, address.Contacts.Single().Parent);

            // Without the second argument Load takes the source's hash id as well.
            address.Load(source);
            Assert.Equal(source.AddressHashID, address.AddressHashID);
        }

        // Header discounts become calculation discounts of the basket: values, ProcessFlow id and object state are carried over.
        [Fact]
        public void HeaderDiscountBecomesCalculationDiscount()
        {
            var calculation = new Calculation();
            var discount = new belravelHeaderDiscount
            {
                Type = CalculationDiscountTypes.Header, Action = DiscountActions.Upcharge, Method = DiscountMethods.Absolute,
                Base = CalculationDiscountBases.DocumentGrossPrice, ValueAbsolute = 12.5, ValuePercentage = 3, OrderNo = 2, Name = "Fracht", ProcessFlowID = 8
            };

            // ValueAbsolute is expected in ValueAmount and ProcessFlowID in CalculationDiscountId,
            // with the given calculation set as the result's parent.
            CalculationDiscount result = discount.GetCalculationDiscount(calculation);

            Assert.Same(calculation, result.Calculation);
            Assert.Equal(new object[] { CalculationDiscountTypes.Header, DiscountActions.Upcharge, DiscountMethods.Absolute, CalculationDiscountBases.DocumentGrossPrice, 12.5, 3.0, 2, "Fracht", 8 },
                new object[] { result.Type, result.Action, result.Method, result.Base, result.ValueAmount, result.ValuePercentage, result.OrderNo, result.Name, result.CalculationDiscountId });
            // Undefined has no counterpart of its own and is expected to map to Unchanged; every
            // other state maps to the state of the same name.
            var states = new Dictionary<belravelObjectStates, ObjectStates>
            {
                { belravelObjectStates.Added, ObjectStates.Added }, { belravelObjectStates.Deleted, ObjectStates.Deleted },
                { belravelObjectStates.Modified, ObjectStates.Modified }, { belravelObjectStates.Unchanged, ObjectStates.Unchanged },
                { belravelObjectStates.Undefined, ObjectStates.Unchanged }
            };
            foreach (var state in states)
            {
                discount.Context.State = state.Key;
                // Each call builds a new calculation discount, so the state is read from the
                // result made after that state was set.
                Assert.Equal(state.Value, discount.GetCalculationDiscount(calculation).Context.State);
            }
        }

        // Finance: currency, VAT, the lists of currencies and VATs and the price-list currency go into the clone.
        [Fact]
        public void FinanceCloneKeepsCurrenciesAndVats()
        {
            var finance = new belravelDocument().Head.Finance;
            finance.Currency = "EUR";
            finance.VAT = 19m;
            // Lists are set through SetCurrencies, SetVATs and SetPricelistCurrency; the
            // assertions expect the clone to keep their order and values.
            finance.SetCurrencies(new[] { "EUR", "CHF" });
            finance.SetVATs(new[] { 19m, 7m });
            finance.SetPricelistCurrency("CHF");

            belravelFinance clone = finance.Clone();

            Assert.Equal(new[] { "EUR", "CHF" }, clone.Currencies);
            Assert.Equal(new[] { 19m, 7m }, clone.VATs);
            Assert.Equal(new object[] { "EUR", 19m, "CHF" }, new object[] { clone.Currency, clone.VAT, clone.PricelistCurrency });
        }

        // Descriptions, as written into the history entries of deleted or added elements.
        [Fact]
        public void DescriptionsNameTheFilledValues()
        {
            var address = new belravelAddress(belravelAddressTypes.SO) { AddressNumber = "4711", Name1 = "Acme", Name2 = "GmbH", PostalCode = "70173", Location = "Stuttgart", CreatedOn = DateTime.MinValue, ModifiedOn = DateTime.MinValue };
            var contact = new belravelContact(belravelContactTypes.SC) { Firstname = "Eva", Lastname = "Muster", Title = "Dr." };
            contact.AddCommunication(belravelComTypes.TEL, "0711");
            contact.AddCommunication(belravelComTypes.EMA, "");
            var phase = new belravelPhase { Name = "P1", Quantity = 3, QuantityUnit = belravelPhaseQuantityUnit.Other };

            // Each filled value becomes a "[Label]: value" line ending in CRLF, with postal code
            // and location joined into one City line.
            Assert.Equal("[AdressNumber]: 4711\r\n[AddressType]: [SO]\r\n[Name1]: Acme\r\n[Name2]: GmbH\r\n[City]: 70173 Stuttgart\r\n", address.GetDescription());
            // GetName gives "number: Name1 (Name2)"; with only Name2 filled it is just that name,
            // with no number and no brackets.
            Assert.Equal("4711: Acme (GmbH)", address.GetName());
            Assert.Equal("GmbH", new belravelAddress { Name2 = "GmbH" }.GetName());
            // The TEL communication appears as a Phone line, while the EMA communication with an
            // empty value gives no line.
            Assert.Equal("[Type]: [SC]\r\n[Title]: Dr.\r\n[Firstname]: Eva\r\n[Lastname]: Muster\r\n[Phone]: 0711\r\n", contact.GetDescription());
            // The title goes in brackets after "Lastname, Firstname", with a space in front of it
            // inside the brackets.
            Assert.Equal("Muster, Eva ( Dr.)", contact.GetName());
            Assert.Equal("[TEL]: 0711", contact.Communications[0].GetDescription());
            // A phase description has no line breaks, and the quantity unit follows the quantity
            // in square brackets.
            Assert.Equal("[Name]: P1[Quantity]: 3 [Other]", phase.GetDescription());
        }
    }
}
