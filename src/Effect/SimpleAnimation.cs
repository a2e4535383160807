/*
 * Plays fixed per-entry transform tables on one Transform, advancing one entry each time Update is
 * called, with no timing of its own. Play(node, …) first returns any node that is still animating
 * to its recorded pose. It then records the new node's local position, scale and Euler rotation
 * and parses the chosen JSON table into an AnimationDetail. After that, each Update applies one
 * AnimationProperty and counts finished passes. m_Node, m_State and m_Callback come from MEffect
 * and are shared by Update, Play, Stop and backToCore. Update does nothing until a Play has set
 * the play state on a non-null node.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BraraNex.Effect
{
    /// <summary>
    /// Plays one of the fixed entry tables below on a Transform, one entry per Update call. Play
    /// captures the node's local pose. Each entry writes position, scale and rotation relative to
    /// that pose. At the end the pose is restored and the callback is invoked. One instance drives
    /// one animation at a time, and starting another restores the first.
    /// </summary>
    public class SimpleAnimation : MEffect
    {
        /// <summary>
        /// JsonUtility only fills nested custom classes marked Serializable, so without this
        /// attribute the entries of each table would not be read into the propertys array.
        /// </summary>
        [System.Serializable]
        private class AnimationProperty
        {
            /// <summary>
            /// Absolute local x and y, copied into localPosition only when at least one of them is
            /// non-zero. JsonUtility matches these public field names to the JSON keys, so renaming
            /// a field leaves it at 0 for every entry.
            /// </summary>
            public float x;
            public float y;
            /// <summary>
            /// Factors applied to the recorded core scale on x and y. An entry where both factors
            /// are exactly 1 is treated as neutral and leaves the previous scale on the node.
            /// </summary>
            public float scalex;
            public float scaley;
            /// <summary>
            /// Degrees added to the recorded core z angle. An entry of exactly 0 is neutral and
            /// leaves the previous rotation in place.
            /// </summary>
            public float rotation;

            /// <summary>
            /// Overwrites all five channels together. A value of 0 for position or rotation, or 1
            /// for both scale factors, makes the owning Update skip that channel.
            /// </summary>
            public void Update(float x, float y, float scalex, float scaley, float rotation)
            {
                this.x = x;
                this.y = y;
                this.scalex = scalex;
                this.scaley = scaley;
                this.rotation = rotation;
            }
        }

        /// <summary>
        /// Root object of every JSON table: FromJson creates one of these and fills its propertys
        /// array with one AnimationProperty per entry, in table order.
        /// </summary>
        [System.Serializable]
        private class AnimationDetail
        {
            /// <summary>
            /// The name must stay identical to the "propertys" key in every table string. Otherwise
            /// FromJson leaves the array null, and indexing it in Update throws.
            /// </summary>
            public AnimationProperty[] propertys;

            /// <summary>
            /// Stores the given array reference as is, so later changes to that array are seen
            /// through this object.
            /// </summary>
            public void Update(AnimationProperty[] properties)
            {
                this.propertys = properties;
            }
        }

        /// <summary>
        /// Local position recorded by Play before the first entry is applied. Update takes only z
        /// from it, and backToCore writes it back whole.
        /// </summary>
        private Vector3 m_CorePosition;
        /// <summary>
        /// Local scale recorded by Play; Update multiplies its x and y by each entry's factors,
        /// keeps its z, and backToCore writes it back.
        /// </summary>
        private Vector3 m_CoreScale;
        /// <summary>
        /// Euler angles in degrees taken from localRotation.eulerAngles, so each component lies
        /// from 0 up to 360. Update adds entry offsets to z only.
        /// </summary>
        private Vector3 m_CoreRotation;

        /// <summary>
        /// Table currently playing. Each Play parses a new object, so instances never share entry
        /// arrays.
        /// </summary>
        private AnimationDetail m_Animation;
        /// <summary>
        /// Passes still to play, decremented after each full pass. While looping it keeps falling
        /// below zero without ending anything.
        /// </summary>
        private int m_RepeatTimes;
        /// <summary>
        /// Index of the entry the next Update applies. It is set to 0 by Play and again whenever a
        /// pass completes, so it stays inside the array.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// True when Play received a negative repeatTimes. Then the end check in Update never
        /// passes, and only Stop or another Play ends the animation.
        /// </summary>
        private bool m_Loop;

        /// <summary>
        /// 43 scale-only entries: one leading entry, then seven groups of six, each group closing
        /// with a 0,0 entry. Because 0 is not the neutral value 1, those entries really write a
        /// zero scale for that call. Position and rotation are never written, since every x, y and
        /// rotation is 0.
        /// </summary>
        static string bubbleJump = @"{
            ""propertys"" : [
	            { ""scalex"" : ""0"", ""scaley"" : ""0"", ""x"" : 0, ""y"" : 0, ""rotation"" : 0  },
	            { ""scalex"" : 1.054, ""scaley"" : 0.953, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.108, ""scaley"" : 0.906, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.162, ""scaley"" : 0.86, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.108, ""scaley"" : 0.906, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.054, ""scaley"" : 0.953, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.054, ""scaley"" : 0.953, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.108, ""scaley"" : 0.906, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.162, ""scaley"" : 0.86, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.108, ""scaley"" : 0.906, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.054, ""scaley"" : 0.953, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.964, ""scaley"" : 1.04, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.928, ""scaley"" : 1.081, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.892, ""scaley"" : 1.121, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.928, ""scaley"" : 1.081, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.964, ""scaley"" : 1.04, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.015, ""scaley"" : 0.971, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.031, ""scaley"" : 0.943, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.046, ""scaley"" : 0.914, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.031, ""scaley"" : 0.943, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.015, ""scaley"" : 0.971, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.987, ""scaley"" : 1.017, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.974, ""scaley"" : 1.034, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.961, ""scaley"" : 1.052, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.974, ""scaley"" : 1.034, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.987, ""scaley"" : 1.017, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.008, ""scaley"" : 0.994, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.015, ""scaley"" : 0.989, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.023, ""scaley"" : 0.983, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.015, ""scaley"" : 0.989, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 1.008, ""scaley"" : 0.994, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.992, ""scaley"" : 1.006, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.985, ""scaley"" : 1.011, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.977, ""scaley"" : 1.017, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.985, ""scaley"" : 1.011, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.992, ""scaley"" : 1.006, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 },
	            { ""scalex"" : 0.0, ""scaley"" : 0.0, ""x"" : 0, ""y"" : 0, ""rotation"" : 0 }
            ]
        }";

        /// <summary>
        /// 37 entries that set absolute local positions, starting at (-66, 40) with scale 0.1 and
        /// bouncing in smaller arcs toward the parent origin. Scale grows to about 1 along the way,
        /// and entries at exactly 1,1 leave the previous scale in place.
        /// </summary>
        static string itemGetJump = @"{
            ""propertys"" : [
	            { ""x"" : -66, ""y"" : 40, ""scalex"" : 0.1, ""scaley"" : 0.1, ""rotation"" : 0 },
	            { ""x"" : -62.65, ""y"" : 60, ""scalex"" : 0.2685547, ""scaley"" : 0.2685547, ""rotation"" : 0 },
	            { ""x"" : -59.699, ""y"" : 77.249, ""scalex"" : 0.41427612, ""scaley"" : 0.41427612, ""rotation"" : 0 },
	            { ""x"" : -57.249, ""y"" : 91.799, ""scalex"" : 0.5371399, ""scaley"" : 0.5371399, ""rotation"" : 0 },
	            { ""x"" : -55.249, ""y"" : 103.649, ""scalex"" : 0.63713074, ""scaley"" : 0.63713074, ""rotation"" : 0 },
	            { ""x"" : -53.699, ""y"" : 112.799, ""scalex"" : 0.7142792, ""scaley"" : 0.7142792, ""rotation"" : 0 },
	            { ""x"" : -52.649, ""y"" : 119.249, ""scalex"" : 0.76856995, ""scaley"" : 0.76856995, ""rotation"" : 0 },
	            { ""x"" : -51.999, ""y"" : 122.949, ""scalex"" : 0.7999878, ""scaley"" : 0.7999878, ""rotation"" : 0 },
	            { ""x"" : -51.049, ""y"" : 117.899, ""scalex"" : 0.81417847, ""scaley"" : 0.8053436, ""rotation"" : 0 },
	            { ""x"" : -49.449, ""y"" : 109.299, ""scalex"" : 0.8386688, ""scaley"" : 0.8146057, ""rotation"" : 0 },
	            { ""x"" : -47.099, ""y"" : 96.949, ""scalex"" : 0.8734894, ""scaley"" : 0.8277588, ""rotation"" : 0 },
	            { ""x"" : -44.099, ""y"" : 81.099, ""scalex"" : 0.9186249, ""scaley"" : 0.8448181, ""rotation"" : 0 },
	            { ""x"" : -40.449, ""y"" : 61.549, ""scalex"" : 0.9740753, ""scaley"" : 0.86576843, ""rotation"" : 0 },
	            { ""x"" : -36.049, ""y"" : 38.349, ""scalex"" : 1.039856, ""scaley"" : 0.89060974, ""rotation"" : 0 },
	            { ""x"" : -30.999, ""y"" : 11.499, ""scalex"" : 1.1159363, ""scaley"" : 0.9193573, ""rotation"" : 0 },
	            { ""x"" : -29.099, ""y"" : 20.849, ""scalex"" : 1.0538025, ""scaley"" : 0.944046, ""rotation"" : 0 },
	            { ""x"" : -27.499, ""y"" : 29.099, ""scalex"" : 0.9992676, ""scaley"" : 0.96572876, ""rotation"" : 0 },
	            { ""x"" : -26.099, ""y"" : 36.099, ""scalex"" : 0.95233154, ""scaley"" : 0.984375, ""rotation"" : 0 },
	            { ""x"" : -24.999, ""y"" : 41.999, ""scalex"" : 0.91304016, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : -23.799, ""y"" : 34.649, ""scalex"" : 0.94111633, ""scaley"" : 0.9750061, ""rotation"" : 0 },
	            { ""x"" : -22.449, ""y"" : 25.849, ""scalex"" : 0.9746399, ""scaley"" : 0.9451599, ""rotation"" : 0 },
	            { ""x"" : -20.849, ""y"" : 15.649, ""scalex"" : 1.0135803, ""scaley"" : 0.91049194, ""rotation"" : 0 },
	            { ""x"" : -18.999, ""y"" : 3.999, ""scalex"" : 1.0579681, ""scaley"" : 0.8709717, ""rotation"" : 0 },
	            { ""x"" : -16.699, ""y"" : 8.249, ""scalex"" : 1.024643, ""scaley"" : 0.9080658, ""rotation"" : 0 },
	            { ""x"" : -14.599, ""y"" : 12.249, ""scalex"" : 0.99420166, ""scaley"" : 0.9419403, ""rotation"" : 0 },
	            { ""x"" : -12.699, ""y"" : 15.799, ""scalex"" : 0.9666748, ""scaley"" : 0.97257996, ""rotation"" : 0 },
	            { ""x"" : -10.999, ""y"" : 18.999, ""scalex"" : 0.94203186, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : -9.949, ""y"" : 15.499, ""scalex"" : 0.96669006, ""scaley"" : 0.9897156, ""rotation"" : 0 },
	            { ""x"" : -8.699, ""y"" : 11.549, ""scalex"" : 0.9942169, ""scaley"" : 0.9782257, ""rotation"" : 0 },
	            { ""x"" : -7.399, ""y"" : 7.249, ""scalex"" : 1.024643, ""scaley"" : 0.9655304, ""rotation"" : 0 },
	            { ""x"" : -5.999, ""y"" : 2.499, ""scalex"" : 1.0579681, ""scaley"" : 0.9516144, ""rotation"" : 0 },
	            { ""x"" : -4.999, ""y"" : 5.149, ""scalex"" : 1.0373535, ""scaley"" : 0.96881104, ""rotation"" : 0 },
	            { ""x"" : -3.949, ""y"" : 7.649, ""scalex"" : 1.0180359, ""scaley"" : 0.9849396, ""rotation"" : 0 },
	            { ""x"" : -2.999, ""y"" : 9.999, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : -2.049, ""y"" : 6.899, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : -1.049, ""y"" : 3.549, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 }
            ]
        }";

        /// <summary>
        /// 30 entries of small x shifts, a y of about 0.05, and z rotations within about six
        /// degrees either way, with scale kept close to 1. With repeatTimes 2 the table runs for 60
        /// Update calls before the callback.
        /// </summary>
        static string itemWave = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0.049, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : -0.8, ""y"" : 0.049, ""scalex"" : 0.9999542, ""scaley"" : 0.9999542, ""rotation"" : -1.049881 },
	            { ""x"" : -1.7, ""y"" : 0.099, ""scalex"" : 0.9998932, ""scaley"" : 0.9998932, ""rotation"" : -2.287613 },
	            { ""x"" : -2.65, ""y"" : 0.149, ""scalex"" : 0.99980164, ""scaley"" : 0.99980164, ""rotation"" : -3.5249481 },
	            { ""x"" : -3.6, ""y"" : 0.199, ""scalex"" : 0.9997406, ""scaley"" : 0.9997406, ""rotation"" : -4.7633514 },
	            { ""x"" : -4.5, ""y"" : 0.299, ""scalex"" : 1.0000153, ""scaley"" : 1.0000153, ""rotation"" : -5.9999084 },
	            { ""x"" : -3.05, ""y"" : 0.199, ""scalex"" : 0.9998169, ""scaley"" : 0.9998169, ""rotation"" : -4.0437317 },
	            { ""x"" : -0.25, ""y"" : 0.149, ""scalex"" : 0.9998932, ""scaley"" : 0.9998932, ""rotation"" : -2.2710266 }, 
	            { ""x"" : 0.95, ""y"" : 0.049, ""scalex"" : 1.0000305, ""scaley"" : 1.0000305, ""rotation"" : -0.31210327 },
	            { ""x"" : 2.3, ""y"" : 0.099, ""scalex"" : 0.99998474, ""scaley"" : 0.99998474, ""rotation"" : 1.2709656 },
	            { ""x"" : 3.75, ""y"" : 0.149, ""scalex"" : 0.9998779, ""scaley"" : 0.9998779, ""rotation"" : 3.0422058 },
	            { ""x"" : 2.25, ""y"" : 0.199, ""scalex"" : 1.0000305, ""scaley"" : 1.0000305, ""rotation"" : 5.000305 }, 
	            { ""x"" : 0.25, ""y"" : 0.099, ""scalex"" : 0.9998474, ""scaley"" : 0.9998474, ""rotation"" : 3.0517883 },
	            { ""x"" : -0.25, ""y"" : 0.049, ""scalex"" : 0.9999695, ""scaley"" : 0.9999695, ""rotation"" : 1.2884521 }, 
	            { ""x"" : -1.55, ""y"" : 0.049, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : -0.28675842 },
	            { ""x"" : -3.0, ""y"" : 0.099, ""scalex"" : 0.99990845, ""scaley"" : 0.99990845, ""rotation"" : -2.0492706 },
	            { ""x"" : -1.9, ""y"" : 0.199, ""scalex"" : 1.0000153, ""scaley"" : 1.0000153, ""rotation"" : -4.000244 }, 
	            { ""x"" : -0.85, ""y"" : 0.149, ""scalex"" : 0.9998474, ""scaley"" : 0.9998474, ""rotation"" : -2.524994 }, 
	            { ""x"" : 0.0, ""y"" : 0.099, ""scalex"" : 0.9999542, ""scaley"" : 0.9999542, ""rotation"" : -1.049881 }, 
	            { ""x"" : 1.1, ""y"" : 0.099, ""scalex"" : 0.99998474, ""scaley"" : 0.9999847, ""rotation"" : 0.049835205 },
	            { ""x"" : 2.25, ""y"" : 0.149, ""scalex"" : 1.0000153, ""scaley"" : 1.0000153, ""rotation"" : 3.000351 }, 
	            { ""x"" : 1.55, ""y"" : 0.149, ""scalex"" : 0.99990845, ""scaley"" : 0.99990845, ""rotation"" : 2.0012512 },
	            { ""x"" : 0.8, ""y"" : 0.099, ""scalex"" : 0.9999542, ""scaley"" : 0.9999542, ""rotation"" : 1.000061 },
	            { ""x"" : 0.05, ""y"" : 0.099, ""scalex"" : 1.0000153, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : -0.5, ""y"" : 0.099, ""scalex"" : 0.9999542, ""scaley"" : 0.9999542, ""rotation"" : -0.8121338 }, 
	            { ""x"" : -1.5, ""y"" : 0.049, ""scalex"" : 1.0000153, ""scaley"" : 1.0000153, ""rotation"" : -1.9995117 }, 
	            { ""x"" : -1, ""y"" : 0.0, ""scalex"" : 0.9999542, ""scaley"" : 0.9999542, ""rotation"" : -1.312912 },
	            { ""x"" : -0.6, ""y"" : 0.049, ""scalex"" : 0.99993896, ""scaley"" : 0.99993896, ""rotation"" : -0.81126404 }, 
	            { ""x"" : -0.25, ""y"" : 0.049, ""scalex"" : 0.99998474, ""scaley"" : 0.99998474, ""rotation"" : -0.31210327 },
	            { ""x"" : 0.0, ""y"" : 0.0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 }
            ]
        }";

        /// <summary>
        /// Scale-and-rotation table: position is never written because x and y are 0 throughout. It
        /// opens with two zero-scale entries, swells past 1.19 and settles. The final 1.0,1.0
        /// entries are skipped, so the node rests at the previous scale (1.0, 0.999) until
        /// backToCore.
        /// </summary>
        static string onAppearGrowSuperFast = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.0, ""scaley"" : 0.0, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.0, ""scaley"" : 0.0, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.08, ""scaley"" : 0.06, ""rotation"" : 0.741 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.16, ""scaley"" : 0.12, ""rotation"" : 1.481 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.24, ""scaley"" : 0.18, ""rotation"" : 2.222 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.32, ""scaley"" : 0.24, ""rotation"" : 2.962 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.4, ""scaley"" : 0.3, ""rotation"" : 3.703 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.479, ""scaley"" : 0.36, ""rotation"" : 3.054 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.559, ""scaley"" : 0.419, ""rotation"" : 2.406 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.639, ""scaley"" : 0.479, ""rotation"" : 1.757 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.719, ""scaley"" : 0.539, ""rotation"" : 1.109 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.799, ""scaley"" : 0.599, ""rotation"" : 0.46 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.879, ""scaley"" : 0.659, ""rotation"" : -0.188 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.959, ""scaley"" : 0.719, ""rotation"" : -0.837 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.039, ""scaley"" : 0.779, ""rotation"" : -1.485 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.119, ""scaley"" : 0.839, ""rotation"" : -2.134 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.199, ""scaley"" : 0.899, ""rotation"" : -2.782 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.138, ""scaley"" : 0.959, ""rotation"" : -3.43 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.078, ""scaley"" : 1.019, ""rotation"" : -2.859 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.018, ""scaley"" : 1.079, ""rotation"" : -2.287 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.958, ""scaley"" : 1.139, ""rotation"" : -1.715 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.898, ""scaley"" : 1.199, ""rotation"" : -1.143 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.924, ""scaley"" : 1.138, ""rotation"" : -0.572 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.949, ""scaley"" : 1.078, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.975, ""scaley"" : 1.018, ""rotation"" : 0.681 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.958, ""rotation"" : 1.361 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.026, ""scaley"" : 0.898, ""rotation"" : 2.042 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.051, ""scaley"" : 0.924, ""rotation"" : 2.723 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.04, ""scaley"" : 0.949, ""rotation"" : 2.165 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.029, ""scaley"" : 0.975, ""rotation"" : 1.607 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.018, ""scaley"" : 1.0, ""rotation"" : 1.05 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.007, ""scaley"" : 1.026, ""rotation"" : 0.492 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.996, ""scaley"" : 1.051, ""rotation"" : -0.066 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.985, ""scaley"" : 1.04, ""rotation"" : -0.623 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.974, ""scaley"" : 1.029, ""rotation"" : -1.181 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98, ""scaley"" : 1.018, ""rotation"" : -0.882 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.986, ""scaley"" : 1.007, ""rotation"" : -0.583 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.992, ""scaley"" : 0.996, ""rotation"" : -0.285 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.997, ""scaley"" : 0.985, ""rotation"" : 0.014 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.003, ""scaley"" : 0.974, ""rotation"" : 0.313 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.009, ""scaley"" : 0.98, ""rotation"" : 0.612 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.015, ""scaley"" : 0.986, ""rotation"" : 0.91 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.012, ""scaley"" : 0.992, ""rotation"" : 0.705 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.009, ""scaley"" : 0.997, ""rotation"" : 0.499 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.007, ""scaley"" : 1.003, ""rotation"" : 0.294 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.004, ""scaley"" : 1.009, ""rotation"" : 0.088 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.002, ""scaley"" : 1.015, ""rotation"" : -0.117 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.999, ""scaley"" : 1.012, ""rotation"" : -0.323 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.997, ""scaley"" : 1.009, ""rotation"" : -0.528 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.997, ""scaley"" : 1.007, ""rotation"" : -0.462 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.998, ""scaley"" : 1.004, ""rotation"" : -0.396 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.998, ""scaley"" : 1.002, ""rotation"" : -0.33 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.998, ""scaley"" : 0.999, ""rotation"" : -0.264 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.999, ""scaley"" : 0.997, ""rotation"" : -0.198 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.999, ""scaley"" : 0.997, ""rotation"" : -0.132 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.998, ""rotation"" : -0.066 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.998, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.998, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.999, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 0.999, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 }
            ]
        }";

        /// <summary>
        /// Scale-only squash table. Its first and last entries are exactly 1,1 with no rotation, so
        /// on those calls Update changes nothing and only advances the index.
        /// </summary>
        static string bubbleShake = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.98750305, ""scaley"" : 0.98750305, ""rotation"" : 0.0 }, 
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9750061, ""scaley"" : 0.9750061, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9624939, ""scaley"" : 0.9624939, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.94999695, ""scaley"" : 0.94999695, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9449768, ""scaley"" : 0.97164917, ""rotation"" : 0.0 }, 
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.94000244, ""scaley"" : 0.9933319, ""rotation"" : 0.0 }, 
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.93499756, ""scaley"" : 1.0149994, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9299927, ""scaley"" : 1.0366364, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9249878, ""scaley"" : 1.0583038, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.91999817, ""scaley"" : 1.0799866, ""rotation"" : 0.0 }, 
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.94332886, ""scaley"" : 1.0566559, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.96665955, ""scaley"" : 1.0333099, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9900055, ""scaley"" : 1.0099792, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0133362, ""scaley"" : 0.98664856, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0366669, ""scaley"" : 0.9633179, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0599976, ""scaley"" : 0.9399872, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0466766, ""scaley"" : 0.9566498, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0333252, ""scaley"" : 0.9733124, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0200195, ""scaley"" : 0.98999023, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0066681, ""scaley"" : 1.0066528, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.99334717, ""scaley"" : 1.0233154, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9799957, ""scaley"" : 1.039978, ""rotation"" : 0.0 }, 
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9857025, ""scaley"" : 1.0328369, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.9914398, ""scaley"" : 1.0256958, ""rotation"" : 0.0 },
	            { ""x"" : 0,""y"" : 0, ""scalex"" : 0.99713135, ""scaley"" : 1.0185547, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0028534, ""scaley"" : 1.0114288, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0085602, ""scaley"" : 1.0042877, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0142822, ""scaley"" : 0.9971466, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.019989, ""scaley"" : 0.9900055, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0158386, ""scaley"" : 0.99334717, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0116577, ""scaley"" : 0.99668884, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0075073, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0033569, ""scaley"" : 1.0033264, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.999176, ""scaley"" : 1.0066681, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9950104, ""scaley"" : 1.0099945, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99586487, ""scaley"" : 1.0083313, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9966736, ""scaley"" : 1.0066681, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9975128, ""scaley"" : 1.0050049, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9983368, ""scaley"" : 1.0033264, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.999176, ""scaley"" : 1.0016632, ""rotation"" : 0.0 }, 
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 }
            ]
        }";

        /// <summary>
        /// Scale-only table where x dips to about 0.98 while y rises to about 1.03 and both return.
        /// The first and last entries are neutral, so consecutive passes join without a written
        /// jump.
        /// </summary>
        static string buttonIdle = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9987488, ""scaley"" : 1.0018768, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99749756, ""scaley"" : 1.0037537, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99624634, ""scaley"" : 1.0056305, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9949951, ""scaley"" : 1.0075073, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9937439, ""scaley"" : 1.0093689, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9924927, ""scaley"" : 1.0112457, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99124146, ""scaley"" : 1.0131226, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9900055, ""scaley"" : 1.0149994, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9887543, ""scaley"" : 1.0168762, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98750305, ""scaley"" : 1.018753, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98625183, ""scaley"" : 1.0206299, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9850006, ""scaley"" : 1.0225067, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9837494, ""scaley"" : 1.0243683, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98249817, ""scaley"" : 1.0262451, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98124695, ""scaley"" : 1.028122, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9799957, ""scaley"" : 1.0299988, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98117065, ""scaley"" : 1.0282288, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9823456, ""scaley"" : 1.0264587, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9835205, ""scaley"" : 1.024704, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9847107, ""scaley"" : 1.022934, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9858856, ""scaley"" : 1.0211792, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9870758, ""scaley"" : 1.0194092, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9882355, ""scaley"" : 1.0176239, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9894104, ""scaley"" : 1.0158844, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9905853, ""scaley"" : 1.0141144, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99176025, ""scaley"" : 1.0123444, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99295044, ""scaley"" : 1.0105896, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9941101, ""scaley"" : 1.0088196, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99531555, ""scaley"" : 1.0070648, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9964752, ""scaley"" : 1.0052948, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99765015, ""scaley"" : 1.0035095, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.9988251, ""scaley"" : 1.00177, ""rotation"" : 0.0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0.0 }
            ]
         }";

        /// <summary>
        /// Scale-only table that starts at 0.58 by 0.46 of the core scale, overshoots to 1.07 on x,
        /// and settles. The last three entries are exactly 1,1 and are skipped, so the node holds
        /// at core x times 1.01 until backToCore.
        /// </summary>
        static string onDialogShow = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.58, ""scaley"" : 0.46, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.66, ""scaley"" : 0.54, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.74, ""scaley"" : 0.62, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.83, ""scaley"" : 0.71, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.91, ""scaley"" : 0.79, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99, ""scaley"" : 0.87, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.07, ""scaley"" : 0.95, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.06, ""scaley"" : 0.97, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.04, ""scaley"" : 0.98, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.03, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.01, ""scaley"" : 1.02, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99, ""scaley"" : 1.03, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.97, ""scaley"" : 1.05, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98, ""scaley"" : 1.04, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.99, ""scaley"" : 1.03, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.00, ""scaley"" : 1.01, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.00, ""scaley"" : 1.00, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.01, ""scaley"" : 0.99, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.01, ""scaley"" : 0.99, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.01, ""scaley"" : 0.99, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.01, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""scaley"" : 1, ""rotation"" : 0 }
            ]
        }";

        /// <summary>
        /// 19 entries ending at 0.58 of core scale. backToCore then restores the full core scale
        /// before the callback runs.
        /// </summary>
        static string onDialogHide = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.00, ""scaley"" : 1.00, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.02, ""scaley"" : 1.02, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.04, ""scaley"" : 1.04, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.06, ""scaley"" : 1.06, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.08, ""scaley"" : 1.08, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.10, ""scaley"" : 1.10, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.06, ""scaley"" : 1.06, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.02, ""scaley"" : 1.02, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.98, ""scaley"" : 0.98, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.94, ""scaley"" : 0.94, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.90, ""scaley"" : 0.90, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.86, ""scaley"" : 0.86, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.82, ""scaley"" : 0.82, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.78, ""scaley"" : 0.78, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.74, ""scaley"" : 0.74, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.70, ""scaley"" : 0.70, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.66, ""scaley"" : 0.66, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.62, ""scaley"" : 0.62, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 0.58, ""scaley"" : 0.58, ""rotation"" : 0 }
            ]
        }";

        /// <summary>
        /// Opens with six entries that change nothing, so on a repeat pass the node first holds the
        /// pose left by the previous pass. Then it drops by 11.1 on y and wobbles in position,
        /// scale and rotation. A long run of neutral entries follows, during which the node holds
        /// the last moved pose (0.25, -0.35, rotation about -0.04) rather than the core pose.
        /// </summary>
        static string itemBubbleShake = @"{
            ""propertys"" : [
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1.0, ""scaley"" : 1.0, ""rotation"" : 0 },
	            { ""x"" : 0, ""y"" : -11.1, ""scalex"" : 1.16632080078125, ""scaley"" : 0.887054443359375, ""rotation"" : 0 },
	            { ""x"" : 0.45, ""y"" : -8.7, ""scalex"" : 1.1378631591796875, ""scaley"" : 0.91156005859375, ""rotation"" : -0.05682373046875 },
	            { ""x"" : 0.85, ""y"" : -6.3, ""scalex"" : 1.10943603515625, ""rotation"" : -0.302490234375, ""scaley"" : 0.93609619140625 },
	            { ""x"" : 1.3, ""y"" : -3.9, ""scalex"" : 1.0810089111328125, ""rotation"" : -0.547271728515625, ""scaley"" : 0.9605865478515625 },
	            { ""x"" : 1.75, ""y"" : -1.55, ""scalex"" : 1.0525665283203125, ""rotation"" : -0.7920379638671875, ""scaley"" : 0.985076904296875 },
	            { ""x"" : 2.15, ""y"" : 0.899, ""scalex"" : 1.0241241455078125, ""rotation"" : -1.0367584228515625, ""scaley"" : 1.0095672607421875 },
	            { ""x"" : 2.6, ""y"" : 3.349, ""scalex"" : 0.9956817626953125, ""rotation"" : -1.283203125, ""scaley"" : 1.034088134765625 },
	            { ""x"" : 3, ""y"" : 5.749, ""scalex"" : 0.967254638671875, ""rotation"" : -1.5278472900390625, ""scaley"" : 1.0585784912109375 },
	            { ""x"" : 3.45, ""y"" : 8.149, ""scalex"" : 0.938812255859375, ""rotation"" : -1.84405517578125, ""scaley"" : 1.08319091796875 },
	            { ""x"" : 2.75, ""y"" : 6.699, ""scalex"" : 0.9508209228515625, ""rotation"" : -1.2998046875, ""scaley"" : 1.0684967041015625 },
	            { ""x"" : 2.05, ""y"" : 5.249, ""scalex"" : 0.96282958984375, ""rotation"" : -1.01141357421875, ""scaley"" : 1.05389404296875 },
	            { ""x"" : 1.45, ""y"" : 3.799, ""scalex"" : 0.974853515625, ""rotation"" : -0.53765869140625, ""scaley"" : 1.039306640625 },
	            { ""x"" : 0.7, ""y"" : 2.349, ""scalex"" : 0.9868621826171875, ""rotation"" : -0.25091552734375, ""scaley"" : 1.02471923828125 },
	            { ""x"" : -0.099, ""y"" : 0.899, ""scalex"" : 0.998870849609375, ""rotation"" : 0.0358428955078125, ""scaley"" : 1.0100860595703125 },
	            { ""x"" : -0.799, ""y"" : -0.5, ""scalex"" : 1.010894775390625, ""rotation"" : 0.5096893310546875, ""scaley"" : 0.9954833984375 },
	            { ""x"" : -1.499, ""y"" : -1.9, ""scalex"" : 1.0229034423828125, ""rotation"" : 0.7964019775390625, ""scaley"" : 0.9808349609375 },
	            { ""x"" : -2.199, ""y"" : -3.35, ""scalex"" : 1.034912109375, ""rotation"" : 1.3391265869140625, ""scaley"" : 0.9662628173828125 },
	            { ""x"" : -2.449, ""y"" : -2.5, ""scalex"" : 1.0250701904296875, ""rotation"" : 1.3015594482421875, ""scaley"" : 0.9752197265625 },
	            { ""x"" : -2.599, ""y"" : -1.6, ""scalex"" : 1.015228271484375, ""rotation"" : 1.5182342529296875, ""scaley"" : 0.984222412109375 },
	            { ""x"" : -2.899, ""y"" : -0.7, ""scalex"" : 1.005401611328125, ""rotation"" : 1.5470733642578125, ""scaley"" : 0.9932403564453125 },
	            { ""x"" : -2.999, ""y"" : 0.149, ""scalex"" : 0.9955596923828125, ""rotation"" : 1.76458740234375, ""scaley"" : 1.0022125244140625 },
	            { ""x"" : -3.299, ""y"" : 1.049, ""scalex"" : 0.9857177734375, ""rotation"" : 1.7925262451171875, ""scaley"" : 1.01123046875 },
	            { ""x"" : -3.499, ""y"" : 1.899, ""scalex"" : 0.9758758544921875, ""rotation"" : 2.0091094970703125, ""scaley"" : 1.0202484130859375 },
	            { ""x"" : -3.799, ""y"" : 2.799, ""scalex"" : 0.9660491943359375, ""rotation"" : 2.0388031005859375, ""scaley"" : 1.0292816162109375 },
	            { ""x"" : -4.049, ""y"" : 3.699, ""scalex"" : 0.956207275390625, ""rotation"" : 2.268402099609375, ""scaley"" : 1.0384063720703125 },
	            { ""x"" : -2.849, ""y"" : 2.649, ""scalex"" : 0.964996337890625, ""rotation"" : 1.5182342529296875, ""scaley"" : 1.0276031494140625 },
	            { ""x"" : -1.599, ""y"" : 1.649, ""scalex"" : 0.9737701416015625, ""rotation"" : 0.7815399169921875, ""scaley"" : 1.016937255859375 },
	            { ""x"" : -0.399, ""y"" : 0.599, ""scalex"" : 0.982574462890625, ""rotation"" : 0.0463409423828125, ""scaley"" : 1.006256103515625 },
	            { ""x"" : 0.7, ""y"" : -0.55, ""scalex"" : 0.991363525390625, ""rotation"" : -0.5018157958984375, ""scaley"" : 0.9955291748046875 },
	            { ""x"" : 1.9, ""y"" : -1.6, ""scalex"" : 1.0001678466796875, ""rotation"" : -1.0489959716796875, ""scaley"" : 0.9847869873046875 },
	            { ""x"" : 3.15, ""y"" : -2.65, ""scalex"" : 1.0089569091796875, ""rotation"" : -1.78466796875, ""scaley"" : 0.9739837646484375 },
	            { ""x"" : 4.3, ""y"" : -3.7, ""scalex"" : 1.0177459716796875, ""rotation"" : -2.586944580078125, ""scaley"" : 0.963409423828125 },
	            { ""x"" : 4.2, ""y"" : -2.7, ""scalex"" : 1.006622314453125, ""rotation"" : -2.50927734375, ""scaley"" : 0.973541259765625 },
	            { ""x"" : 4.15, ""y"" : -1.7, ""scalex"" : 0.9955291748046875, ""rotation"" : -2.3068084716796875, ""scaley"" : 0.983856201171875 },
	            { ""x"" : 4.1, ""y"" : -0.6, ""scalex"" : 0.9844207763671875, ""rotation"" : -2.2937164306640625, ""scaley"" : 0.9941253662109375 },
	            { ""x"" : 4.05, ""y"" : 0.349, ""scalex"" : 0.9733123779296875, ""rotation"" : -2.279754638671875, ""scaley"" : 1.00439453125 },
	            { ""x"" : 3.95, ""y"" : 1.349, ""scalex"" : 0.9622039794921875, ""rotation"" : -2.2657928466796875, ""scaley"" : 1.014678955078125 },
	            { ""x"" : 3.9, ""y"" : 2.349, ""scalex"" : 0.9510955810546875, ""rotation"" : -2.2500762939453125, ""scaley"" : 1.024932861328125 },
	            { ""x"" : 3.85, ""y"" : 3.399, ""scalex"" : 0.9399871826171875, ""rotation"" : -2.0501556396484375, ""scaley"" : 1.03521728515625 },
	            { ""x"" : 3.85, ""y"" : 4.399, ""scalex"" : 0.9288787841796875, ""rotation"" : -2.1427001953125, ""scaley"" : 1.0456085205078125 },
	            { ""x"" : 3.65, ""y"" : 3.499, ""scalex"" : 0.934326171875, ""rotation"" : -2.005615234375, ""scaley"" : 1.036102294921875 },
	            { ""x"" : 3.4, ""y"" : 2.549, ""scalex"" : 0.9397735595703125, ""rotation"" : -1.7899169921875, ""scaley"" : 1.0267333984375 },
	            { ""x"" : 3.15, ""y"" : 1.699, ""scalex"" : 0.945220947265625, ""rotation"" : -1.7610931396484375, ""scaley"" : 1.017333984375 },
	            { ""x"" : 3, ""y"" : 0.749, ""scalex"" : 0.95068359375, ""rotation"" : -1.5435791015625, ""scaley"" : 1.007965087890625 },
	            { ""x"" : 2.75, ""y"" : -0.15, ""scalex"" : 0.95611572265625, ""rotation"" : -1.5138702392578125, ""scaley"" : 0.9985809326171875 },
	            { ""x"" : 2.5, ""y"" : -1.1, ""scalex"" : 0.961578369140625, ""rotation"" : -1.2963104248046875, ""scaley"" : 0.9892120361328125 },
	            { ""x"" : 2.3, ""y"" : -2, ""scalex"" : 0.967041015625, ""rotation"" : -1.2683563232421875, ""scaley"" : 0.979827880859375 },
	            { ""x"" : 2.05, ""y"" : -2.9, ""scalex"" : 0.9724884033203125, ""rotation"" : -1.201934814453125, ""scaley"" : 0.970489501953125 },
	            { ""x"" : 1.8, ""y"" : -2.55, ""scalex"" : 0.975921630859375, ""rotation"" : -1.0140380859375, ""scaley"" : 0.9741363525390625 },
	            { ""x"" : 1.55, ""y"" : -2.15, ""scalex"" : 0.9793701171875, ""rotation"" : -0.78765869140625, ""scaley"" : 0.9778289794921875 },
	            { ""x"" : 1.3, ""y"" : -1.8, ""scalex"" : 0.9828033447265625, ""rotation"" : -0.7500762939453125, ""scaley"" : 0.98150634765625 },
	            { ""x"" : 1.15, ""y"" : -1.45, ""scalex"" : 0.9862518310546875, ""rotation"" : -0.5245513916015625, ""scaley"" : 0.9852142333984375 },
	            { ""x"" : 0.75, ""y"" : -1.1, ""scalex"" : 0.98968505859375, ""rotation"" : -0.300750732421875, ""scaley"" : 0.9889373779296875 },
	            { ""x"" : 0.5, ""y"" : -0.7, ""scalex"" : 0.9931182861328125, ""rotation"" : -0.263153076171875, ""scaley"" : 0.99261474609375 },
	            { ""x"" : 0.25, ""y"" : -0.35, ""scalex"" : 0.9965667724609375, ""rotation"" : -0.0384674072265625, ""scaley"" : 0.9962921142578125 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 },
	            { ""x"" : 0, ""y"" : 0, ""scalex"" : 1, ""rotation"" : 0, ""scaley"" : 1 }
            ]
        }";

        /// <summary>
        /// Applies exactly one table entry per call, so playback speed follows how often Update is
        /// called, not elapsed time. Each channel is written only when the entry differs from its
        /// neutral value. A skipped channel keeps whatever an earlier entry or the core pose left
        /// on the node.
        /// </summary>
        public override void Update()
        {
            // Without a node there is nothing to write to. This check also guards backToCore
            // further down, which dereferences m_Node.
            if (m_Node == null)
            {
                return;
            }

            // After backToCore sets the stopped state, every further call returns here until the
            // next Play sets play again.
            if (m_State != EffectState.play)
            {
                return;
            }

            // m_Index is always below the array length here, because it is reset to 0 both in Play
            // and whenever it reaches the length below.
            AnimationProperty property = m_Animation.propertys[m_Index];

            // Position entries are absolute local x and y, not offsets from m_CorePosition; only z
            // comes from the core pose. An entry with x and y both 0 is skipped, so the position
            // set by the previous entry stays in place. itemGetJump therefore ends its pass at
            // (-1.049, 3.549), not at (0, 0), until backToCore restores the core position.
            if (property.x != 0 || property.y != 0)
            {
                m_Node.localPosition = new Vector3(property.x, property.y, m_CorePosition.z);
            }

            // Only the exact pair 1,1 counts as neutral. An entry such as (1.0, 0.999) is still
            // applied, while a following (1.0, 1.0) entry is skipped and leaves that slightly
            // reduced y scale on the node.
            if (property.scalex != 1 || property.scaley != 1)
            {
                // Example: core scale (2, 2, 1) with onDialogShow's first entry (0.58, 0.46) gives
                // (1.16, 0.92, 1). Z is never scaled.
                m_Node.localScale = new Vector3(m_CoreScale.x * property.scalex, m_CoreScale.y * property.scaley, m_CoreScale.z);
            }

            // A rotation of exactly 0 skips the write. For instance, the onAppearGrowSuperFast
            // entry with 0.0 between -0.572 and 0.681 leaves the node at core z minus 0.572 for
            // that call.
            if (property.rotation != 0)
            {
                // Core z comes from eulerAngles and so lies from 0 up to 360. Table offsets stay
                // within about six degrees, so the sum falls between about -6 and 366.
                float rotationZ = m_CoreRotation.z + property.rotation;
                // Only sums reaching 360 are folded. Negative sums such as 0 + (-5.9999) pass
                // through unchanged, which Quaternion.Euler accepts.
                if (Mathf.Abs(rotationZ) >= 360)
                {
                    // Subtracts one full turn while keeping the sign. Example: core z 358 plus
                    // 3.703 gives 361.703, which becomes 1.703.
                    rotationZ = (rotationZ >= 0 ? 1 : -1) * (Mathf.Abs(rotationZ) - 360);
                }

                // X and y Euler angles always come from the core pose, so only rotation about z is
                // animated.
                m_Node.localRotation = Quaternion.Euler(m_CoreRotation.x, m_CoreRotation.y, rotationZ);
            }

            // The index advances even when all three channels were skipped, so a neutral entry
            // still uses up one call and acts as a hold frame.
            ++m_Index;

            // A pass ends after the last entry has been applied. The next entry applied is entry 0
            // again, unless the animation finishes below.
            if (m_Index >= m_Animation.propertys.Length)
            {
                m_Index = 0;
                // Example: repeatTimes 2 on itemWave's 30 entries leaves 1 after the 30th call and
                // 0 after the 60th, which ends the animation. A repeatTimes of 0 or 1 both give
                // exactly one pass, because the count reaches 0 or -1 after it.
                --m_RepeatTimes;

                // When looping, this condition is never true, so the table wraps around
                // indefinitely and the callback is never reached.
                if (m_RepeatTimes <= 0 && !m_Loop)
                {
                    // backToCore restores the pose and clears m_Callback before the callback runs,
                    // so the callback sees a stopped state and the core pose, and may start
                    // another Play on this instance.
                    UnityAction callback = m_Callback;
                    backToCore();
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node to the pose recorded by Play and puts the instance into an idle stopped
        /// state. It dereferences m_Node, so each caller (Update, Play, Stop) checks for a non-null
        /// node before calling it.
        /// </summary>
        private void backToCore()
        {
            // All three channels are written unconditionally. This undoes values that skipped
            // neutral entries left on the node, such as itemGetJump's last position.
            m_Node.localPosition = m_CorePosition;
            m_Node.localScale = m_CoreScale;
            // Builds the rotation again from the recorded Euler angles rather than from a stored
            // quaternion.
            m_Node.localRotation = Quaternion.Euler(m_CoreRotation.x, m_CoreRotation.y, m_CoreRotation.z);
            // The callback is cleared without being invoked. So Stop and a replacing Play never
            // call it; only the natural end in Update does, just after this runs.
            m_Callback = null;

            // Makes Update return early from now on and makes Stop a no-op, until Play sets play
            // again.
            m_State = EffectState.stop;

            // Loop flag and pass count are cleared so a stopped instance carries no leftover
            // count. m_Index and m_Animation are left as they are, and Play resets the index
            // before they are used again.
            m_Loop = false;
            m_RepeatTimes = 0;
        }

        /// <summary>
        /// Replays on the node from the most recent Play(node, …) call. With no node recorded yet,
        /// it logs an error and returns without touching any state.
        /// </summary>
        public void Play(AnimationType type, int repeatTimes, UnityAction callback = null)
        {
            if (m_Node == null)
            {
                Debug.LogError("没有动画可以显示得物体");
                return;
            }
            // Passing m_Node back as the node means the restore in the other overload acts on this
            // same node before its pose is recorded again.
            Play(m_Node, type, repeatTimes, callback);
        }

        /// <summary>
        /// The order is: restore any running animation, take the new node, record its pose and
        /// callback, select and parse a table, and only then set the play state. repeatTimes below
        /// 0 loops until stopped, 0 or 1 plays one pass, and n plays n passes before the callback.
        /// </summary>
        public void Play(Transform node, AnimationType type, int repeatTimes, UnityAction callback = null)
        {

            // This restore must come before m_Node is reassigned, because backToCore acts on
            // m_Node. It returns the previous node to its core pose and drops its callback without
            // invoking it. Without it, replaying on the same node would capture a mid-animation
            // frame as the new core pose. A fresh instance starts in the play state with no node,
            // so there is nothing to restore then.
            if (isPlaying && m_Node != null)
            {
                backToCore();
            }

            // When a different node is passed, the previous node keeps the core pose it was just
            // restored to and is not written again.
            m_Node = node;

            // The core pose is captured here, after any restore above, and backToCore returns the
            // node to it when the animation ends or is stopped. Vector3 is a value type, so the
            // field holds its own copy.
            m_CorePosition = m_Node.localPosition;
            m_CoreScale = m_Node.localScale;
            // eulerAngles returns each component from 0 up to 360. The 360 fold in Update relies
            // on that range.
            m_CoreRotation = m_Node.localRotation.eulerAngles;
            m_Callback = callback;

            // The empty string marks a type with no table and is caught by the check below.
            string propertyInfo = "";
            // Each case maps one AnimationType to one table string. A type without a case here
            // falls through with the empty string and stops at the check below.
            switch (type)
            {
                case AnimationType.bubbleJump:
                    propertyInfo = bubbleJump;
                    break;
                case AnimationType.itemGetJump:
                    propertyInfo = itemGetJump;
                    break;
                case AnimationType.itemWave:
                    propertyInfo = itemWave;
                    break;
                case AnimationType.onAppearGrowSuperFast:
                    propertyInfo = onAppearGrowSuperFast;
                    break;
                case AnimationType.bubbleShake:
                    propertyInfo = bubbleShake;
                    break;
                case AnimationType.buttonIdle:
                    propertyInfo = buttonIdle;
                    break;
                case AnimationType.onDialogShow:
                    propertyInfo = onDialogShow;
                    break;
                case AnimationType.onDialogHide:
                    propertyInfo = onDialogHide;
                    break;
                case AnimationType.itemBubbleShake:
                    propertyInfo = itemBubbleShake;
                    break;
            }

            // Returning here happens after m_Node, the core pose and m_Callback have already been
            // replaced. m_State, m_Index, m_Animation and the pass count are left unchanged.
            if (string.IsNullOrEmpty(propertyInfo))
            {
                return;
            }

            // A new AnimationDetail is parsed on every Play. JsonUtility matches keys by name, so
            // key order inside an entry does not matter (itemBubbleShake lists rotation before
            // scaley). A missing key leaves its field at 0, and a scale of 0 is not neutral, so it
            // would collapse the node.
            m_Animation = JsonUtility.FromJson<AnimationDetail>(propertyInfo);

            // The play state is set only after a table has been parsed, so Update starts with the
            // new table and the index reset just below.
            m_State = EffectState.play;
            // Stored as given, including negative values, since m_Loop decides endless playback
            // and the count then only keeps decreasing.
            m_RepeatTimes = repeatTimes;
            // Restarts from the first entry even when the previous animation stopped partway
            // through a pass.
            m_Index = 0;
            // Zero counts as a finite single pass here, not as looping.
            m_Loop = (repeatTimes < 0);
        }

        /// <summary>
        /// Ends the animation at any point, including mid-pass, and returns the node to its
        /// recorded pose. After this, Update does nothing until the next Play.
        /// </summary>
        public override void Stop()
        {
            // Already stopped, or never played: the node keeps its current transform. Stop never
            // invokes the callback in either case.
            if (m_State == EffectState.stop || m_Node == null)
            {
                return;
            }

            // Restores position, scale and rotation, clears loop and pass count, and drops the
            // stored callback.
            backToCore();
        }
    }
}
