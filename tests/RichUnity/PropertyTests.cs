/*
 * Checks Property outside any scene. AddValue must clamp between 0 and MaxValue and report the
 * change actually applied. The zero-out and resurrect events must fire only when zero is crossed.
 * A binary-serialized copy must keep its value through Init but lose its listeners.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Plugins.RichUnity.Properties;
using Xunit;

namespace Tests.RichUnity
{
    public class PropertyTests
    {
        [Fact]
        public void AddValueClampsAndDeltaIsTheChangeApplied()
        {
            var property = new Property { StartValue = 8, MaxValue = 10 };
            property.Init();
            var deltas = new List<int>();
            property.OnValueChangedEvent.AddListener(p => deltas.Add(p.DeltaValue));

            // From 8 with a maximum of 10: +5 clamps to 10 (delta 2), +3 stays at 10 (delta 0),
            // and -20 clamps to 0 (delta -10). The change event fires even when the delta is 0.
            property.AddValue(5);
            property.AddValue(3);
            property.AddValue(-20);

            Assert.Equal(0, (int)property);
            Assert.Equal(new[] { 2, 0, -10 }, deltas);
        }

        [Fact]
        public void ZeroOutAndRessurectEventsFireOnCrossingZero()
        {
            var property = new Property { StartValue = 1, MaxValue = 10 };
            property.Init();
            int zeroOuts = 0, ressurects = 0;
            property.OnZeroOutEvent.AddListener(() => zeroOuts++);
            property.OnRessurectEvent.AddListener(() => ressurects++);

            // 1 to 0 zeroes out. A second -1 at 0 fires nothing. 0 to 2 resurrects, and 2 to 3
            // fires nothing.
            property.AddValue(-1);
            property.AddValue(-1);
            property.AddValue(2);
            property.AddValue(1);

            Assert.Equal(1, zeroOuts);
            Assert.Equal(1, ressurects);
        }

        [Fact]
        public void SavedPropertyKeepsItsValueThroughInitButNotItsListeners()
        {
            var property = new Property { StartValue = 10, MaxValue = 10 };
            property.Init();
            int calls = 0;
            property.OnValueChangedEvent.AddListener(p => calls++);
            property.AddValue(-7);

            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, property);
            stream.Position = 0;
            var loaded = (Property)formatter.Deserialize(stream);
            // Init on the loaded copy keeps 3 and does not reset to StartValue 10. The listener is
            // not carried over, so calls stays 1.
            loaded.Init();

            Assert.Equal(3, loaded.CurrentValue);
            loaded.AddValue(1);
            Assert.Equal(1, calls);
            Assert.Equal(4, (int)loaded);
        }
    }
}
