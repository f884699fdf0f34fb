/*
 * Covers TypeKernel object creation with mapped or dispatched constructor arguments, the
 * process-wide Singleton store, AutoReplaceManager placeholders filled from attributed members,
 * and a DataStore of objects joined by typed links. Car is the shared test subject: it has an
 * injection constructor and two placeholder members.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZENMETIX.Toolbox.Data.Injection;
using ZENMETIX.Toolbox.Data.Replacer;
using ZENMETIX.Toolbox.Data.Storage;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Object creation, singletons, placeholders and the object/link store
    /// </summary>
    public class CreationTests
    {
        public interface IEngine
        {
        }

        public class Engine : IEngine
        {
        }

        public class Car
        {
            public Car()
            {
            }

            /// <summary>
            /// TypeKernel picks this constructor, so Engine gets filled even though a parameterless
            /// constructor exists.
            /// </summary>
            [Injection]
            public Car(IEngine engine)
            {
                Engine = engine;
            }

            public IEngine Engine { get; }

            [AutoReplace("car", "@@engine@@")]
            public string EngineName => Engine?.GetType().Name;

            /// <summary>
            /// AutoReplace also reads private fields, so the value 4 becomes the text "4".
            /// </summary>
            [AutoReplace("car", "@@wheels@@")]
            private int mWheels__ = 4;
        }

        [Fact]
        public void BuildsObjectsThroughTheirInjectionConstructor()
        {
            var transformator = new TypeTransformator();
            // The interface is mapped to a concrete type that the kernel can construct.
            transformator.Add<IEngine, Engine>();
            var car = new TypeKernel(transformator).Create<Car>();
            Assert.IsType<Engine>(car.Engine);

            var dispatcher = new TypeCreateDispatcher();
            // The dispatcher builds IEngine itself, and returning null passes null into the
            // constructor.
            dispatcher.Add<IEngine>((type, args) => null);
            Assert.Null(new TypeKernel(dispatcher).Create<Car>().Engine);

            // Without a mapping, IEngine cannot be built, so Create throws CreateException.
            Assert.Throws<TypeKernel.CreateException>(() => new TypeKernel().Create<Car>());
        }

        [Fact]
        public void KeepsOneInstancePerType()
        {
            // Singleton state is static and shared by every test in the process, so this check
            // only holds if no other test has stored an Engine.
            Assert.False(Singleton.Has<Engine>());
            var engine = Singleton.GetAndSetIfNotExisting(() => new Engine());
            Assert.Same(engine, Singleton.Get<Engine>());
            Assert.True(Singleton.Has<Engine>());
            // With false, Set keeps the existing instance instead of replacing it.
            Singleton.Set(new Engine(), false);
            Assert.Same(engine, Singleton.Get<Engine>());
            // The instance is stored under Engine, so asking for IEngine finds nothing and throws.
            Assert.Throws<Singleton.SingletonException>(() => Singleton.Get<IEngine>());
        }

        [Fact]
        public void FillsPlaceholdersFromMembers()
        {
            // The Engine is passed in as a creation argument rather than obtained from a mapping.
            var car = new TypeKernel(new TypeTransformator()).Create<Car>(new Engine());

            // @@engine@@ becomes the type name Engine, and @@wheels@@ becomes the field value 4.
            Assert.Equal("Engine with 4 wheels", AutoReplaceManager.Instance.Replace(car, "@@engine@@ with @@wheels@@ wheels"));
            var values = new SortedList<string, string>();
            // ReplaceList fills values with the placeholders of group "car", keyed by placeholder
            // text.
            Assert.True(AutoReplaceManager.Instance.ReplaceList(car, "car", values));
            Assert.Equal("4", values["@@wheels@@"]);
        }

        private class Node : IDataStoreObject<string>
        {
            public Node(string id) { Id = id; Name = id; }
            public string Id { get; }
            public string Name { get; }
        }

        private class Store : DataStore<string>
        {
            private int mNext__;
            /// <summary>
            /// Generated ids count up from n1, and the string overload keeps the given id
            /// unchanged.
            /// </summary>
            public override string CreateNodeId() => "n" + ++mNext__;
            public override string CreateNodeId(string idString) => idString;
        }

        [Fact]
        public void LinksStoredObjects()
        {
            var store = new Store();
            var building = store.AddObject(new Node("building"));
            var floor = store.AddObject(new Node("floor"));

            Assert.Equal(DataStore<string>.DataStoreResult.Ok, store.CreateLink(building, floor, "contains", "hierarchy", true));
            // Repeating the same source, target, name and type is reported as a duplicate, and no
            // second link is added.
            Assert.Equal(DataStore<string>.DataStoreResult.LinkAlreadyExists, store.CreateLink(building, floor, "contains", "hierarchy", true));
            // A target with a null id is rejected as a parameter error.
            Assert.Equal(DataStore<string>.DataStoreResult.ParameterError, store.CreateLink(building, new Node(null), "x", null, false));

            var link = Assert.Single(store.GetLinksForObjectAsSource(building));
            Assert.Equal("floor", link.Target);
            Assert.Same(link, store.GetLink(link.Id));
            // Ids and link types read from a file are equal strings, not the same instances
            var hierarchy = new string("hierarchy".ToCharArray());
            // The store compares these by value, so the copies still hit the existing link.
            Assert.Equal(DataStore<string>.DataStoreResult.LinkAlreadyExists, store.CreateLink(building, new Node(new string("floor".ToCharArray())), "contains", hierarchy, true));
            Assert.Single(store.GetLinksForSource("building", hierarchy));
            Assert.Single(store.GetLinksForTarget("floor", hierarchy));

            // Deleting the children removes the floor and the link to it, but keeps the building
            // itself.
            store.DeleteChilds(building, true, true);
            Assert.Null(store.GetObject("floor"));
            Assert.Null(store.GetLink(link.Id));
            Assert.Empty(store.GetLinksForObjectAsSource(building));

            // A recursive delete follows a cycle once
            var room = store.AddObject(new Node("room"));
            Assert.Equal(DataStore<string>.DataStoreResult.Ok, store.CreateLink(building, room, "contains", null, false));
            Assert.Equal(DataStore<string>.DataStoreResult.Ok, store.CreateLink(room, building, "belongs", null, false));
            store.DeleteObject(building, true, true);
            Assert.Null(store.GetObject("room"));
        }
    }
}
