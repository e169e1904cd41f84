/*
 * Captures a snapshot of a PowerPoint shape's 3-D formatting as plain properties, and can write
 * that snapshot onto another ThreeDFormat. The ThreeDFormat constructor copies every setting,
 * turning tri-state flags into bools with ToBool and colors into Color models through
 * ColorFactory.Create. Apply sets visibility first. Only when Visible is true does it write the
 * rest, and it skips enum values that are the "Mixed" member and float values that IsOrdinary
 * rejects. Equals and GetHashCode work over the captured values, so two snapshots can be compared
 * by value.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;
namespace CalvaTia.Common.Models
{
    public class ThreeD : ModelBase, IEquatable<ThreeD>
    {
        /// <summary>
        /// Leaves every backing field at its default: floats are 0, bools are false, both Colors
        /// are null and enums hold their zero value. Because Visible is false, calling Apply on
        /// such an instance only sets the target's Visible and changes nothing else.
        /// </summary>
        public ThreeD()
        {

        }

        /// <summary>
        /// Reads each property of format once, so format must not be null. Perspective, ProjectText
        /// and Visible go through ToBool, because the Office API reports them as tri-state values
        /// rather than bools.
        /// </summary>
        public ThreeD(ThreeDFormat format)
        {
            BevelBottomDepth = format.BevelBottomDepth;
            BevelBottomInset = format.BevelBottomInset;
            BevelBottomType = format.BevelBottomType;
            BevelTopDepth = format.BevelTopDepth;
            BevelTopInset = format.BevelTopInset;
            BevelTopType = format.BevelTopType;
            ContourColor = ColorFactory.Create(format.ContourColor);
            ContourWidth = format.ContourWidth;
            Depth = format.Depth;
            ExtrusionColor = ColorFactory.Create(format.ExtrusionColor);
            ExtrusionColorType = format.ExtrusionColorType;
            FieldOfView = format.FieldOfView;
            LightAngle = format.LightAngle;
            Perspective = format.Perspective.ToBool();
            PresetCamera = format.PresetCamera;
            PresetExtrusionDirection = format.PresetExtrusionDirection;
            PresetLighting = format.PresetLighting;
            PresetLightingDirection = format.PresetLightingDirection;
            PresetLightingSoftness = format.PresetLightingSoftness;
            PresetMaterial = format.PresetMaterial;
            PresetThreeDFormat = format.PresetThreeDFormat;
            ProjectText = format.ProjectText.ToBool();
            RotationX = format.RotationX;
            RotationY = format.RotationY;
            RotationZ = format.RotationZ;
            Visible = format.Visible.ToBool();
            Z = format.Z;
        }

        /// <summary>
        /// Copies this snapshot onto format. The target keeps its current value for any setting
        /// that is skipped here.
        /// </summary>
        public void Apply(ThreeDFormat format)
        {
            // Writes Visible only when it differs from the target's current tri-state value.
            if (format.Visible != Visible.ToTriState())
            {
                format.Visible = Visible.ToTriState();
            }

            // When Visible is false, every other setting is left untouched on the target.
            if (Visible)
            {
                // ContourWidth is written only together with a non-null ContourColor, so a
                // snapshot without a contour color leaves both the target's contour color and its
                // width as they were.
                if (ContourColor.IsNotNull())
                {
                    ContourColor.Apply(format.ContourColor);
                    format.ContourWidth = ContourWidth;
                }

                // Depth is written with no mixed or range check, unlike FieldOfView, LightAngle,
                // the rotations and Z.
                format.Depth = Depth;

                if (ExtrusionColor.IsNotNull())
                {
                    ExtrusionColor.Apply(format.ExtrusionColor);
                }

                // The Mixed member means the source had no single value, so it is never written
                // back.
                if (BevelBottomType != MsoBevelType.msoBevelTypeMixed)
                {
                    format.BevelBottomType = BevelBottomType;
                    // With msoBevelNone the type is still written, but depth and inset are not, so
                    // the target keeps its old bottom bevel size.
                    if (BevelBottomType != MsoBevelType.msoBevelNone)
                    {
                        format.BevelBottomDepth = BevelBottomDepth;
                        format.BevelBottomInset = BevelBottomInset;
                    }
                }

                // Uses the same rule as the bottom bevel: skip when Mixed, and write depth and
                // inset only for a real bevel type.
                if (BevelTopType != MsoBevelType.msoBevelTypeMixed)
                {
                    format.BevelTopType = BevelTopType;
                    if (BevelTopType != MsoBevelType.msoBevelNone)
                    {
                        format.BevelTopDepth = BevelTopDepth;
                        format.BevelTopInset = BevelTopInset;
                    }
                }

                // Skipped when Mixed, so the target keeps its own extrusion color type.
                if (ExtrusionColorType != MsoExtrusionColorType.msoExtrusionColorTypeMixed)
                {
                    format.ExtrusionColorType = ExtrusionColorType;
                }

                // Values outside (-1e7, 1e7), or NaN, are not written. For example, 45 is applied,
                // while 1e8 leaves the target's field of view unchanged.
                if (IsOrdinary(FieldOfView))
                {
                    format.FieldOfView = FieldOfView;
                }

                if (IsOrdinary(LightAngle))
                {
                    format.LightAngle = LightAngle;
                }

                // Perspective and ProjectText are plain bools here, so they are always written,
                // with no mixed check.
                format.Perspective = Perspective.ToTriState();

                // Each of these lighting and material presets is written only when it is not its
                // enum's Mixed member.
                if (PresetLighting != MsoLightRigType.msoLightRigMixed)
                {
                    format.PresetLighting = PresetLighting;
                }

                if (PresetLightingDirection != MsoPresetLightingDirection.msoPresetLightingDirectionMixed)
                {
                    format.PresetLightingDirection = PresetLightingDirection;
                }

                if (PresetLightingSoftness != MsoPresetLightingSoftness.msoPresetLightingSoftnessMixed)
                {
                    format.PresetLightingSoftness = PresetLightingSoftness;
                }

                if (PresetMaterial != MsoPresetMaterial.msoPresetMaterialMixed)
                {
                    format.PresetMaterial = PresetMaterial;
                }
                
                format.ProjectText = ProjectText.ToTriState();

                // Each rotation axis is filtered on its own. One out-of-range axis does not stop
                // the other axes from being applied.
                if (IsOrdinary(RotationX))
                {
                    format.RotationX = RotationX;
                }

                if (IsOrdinary(RotationY))
                {
                    format.RotationY = RotationY;
                }

                if (IsOrdinary(RotationZ))
                {
                    format.RotationZ = RotationZ;
                }

                // Z uses the same range filter as the rotations.
                if (IsOrdinary(Z))
                {
                    format.Z = Z;
                }
            }
        }

        #region Properties

        /// <summary>
        /// The properties are plain get/set wrappers over the backing fields. They do no
        /// validation, so range and Mixed filtering happen only inside Apply.
        /// </summary>
        public float BevelBottomDepth
        {
            get { return _bevelBottomDepth; }
            set { _bevelBottomDepth = value; }
        }

        public float BevelBottomInset
        {
            get { return _bevelBottomInset; }
            set { _bevelBottomInset = value; }
        }

        public MsoBevelType BevelBottomType
        {
            get { return _bevelBottomType; }
            set { _bevelBottomType = value; }
        }

        public float BevelTopDepth
        {
            get { return _bevelTopDepth; }
            set { _bevelTopDepth = value; }
        }

        public float BevelTopInset
        {
            get { return _bevelTopInset; }
            set { _bevelTopInset = value; }
        }
        public MsoBevelType BevelTopType
        {
            get { return _bevelTopType; }
            set { _bevelTopType = value; }
        }

        /// <summary>
        /// Can be null, for example after the parameterless constructor. Apply checks for this
        /// before use.
        /// </summary>
        public Color ContourColor
        {
            get { return _contourColor; }
            set { _contourColor = value; }
        }

        public float ContourWidth
        {
            get { return _contourWidth; }
            set { _contourWidth = value; }
        }

        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// Can be null. Apply then leaves the target's extrusion color unchanged.
        /// </summary>
        public Color ExtrusionColor
        {
            get { return _extrusionColor; }
            set { _extrusionColor = value; }
        }

        public MsoExtrusionColorType ExtrusionColorType
        {
            get { return _extrusionColorType; }
            set { _extrusionColorType = value; }
        }

        public float FieldOfView
        {
            get { return _fieldOfView; }
            set { _fieldOfView = value; }
        }

        public float LightAngle
        {
            get { return _lightAngle; }
            set { _lightAngle = value; }
        }

        public bool Perspective
        {
            get { return _perspective; }
            set { _perspective = value; }
        }

        /// <summary>
        /// Captured and compared in Equals, but Apply never writes it to the target.
        /// </summary>
        public MsoPresetCamera PresetCamera
        {
            get { return _presetCamera; }
            set { _presetCamera = value; }
        }

        /// <summary>
        /// Captured and compared, but Apply does not write it.
        /// </summary>
        public MsoPresetExtrusionDirection PresetExtrusionDirection
        {
            get { return _presetExtrusionDirection; }
            set { _presetExtrusionDirection = value; }
        }

        public MsoLightRigType PresetLighting
        {
            get { return _presetLighting; }
            set { _presetLighting = value; }
        }

        public MsoPresetLightingDirection PresetLightingDirection
        {
            get { return _presetLightingDirection; }
            set { _presetLightingDirection = value; }
        }

        public MsoPresetLightingSoftness PresetLightingSoftness
        {
            get { return _presetLightingSoftness; }
            set { _presetLightingSoftness = value; }
        }

        public MsoPresetMaterial PresetMaterial
        {
            get { return _presetMaterial; }
            set { _presetMaterial = value; }
        }

        /// <summary>
        /// Captured and compared, but Apply does not write it.
        /// </summary>
        public MsoPresetThreeDFormat PresetThreeDFormat
        {
            get { return _presetThreeDFormat; }
            set { _presetThreeDFormat = value; }
        }

        public bool ProjectText
        {
            get { return _projectText; }
            set { _projectText = value; }
        }

        public float RotationX
        {
            get { return _rotationX; }
            set { _rotationX = value; }
        }

        public float RotationY
        {
            get { return _rotationY; }
            set { _rotationY = value; }
        }

        public float RotationZ
        {
            get { return _rotationZ; }
            set { _rotationZ = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public float Z
        {
            get { return _z; }
            set { _z = value; }
        }

        #endregion

        /// <summary>
        /// A null or non-ThreeD argument becomes null through the as cast and is rejected by the
        /// IsNotNull check in Equals(ThreeD).
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ThreeD);
        }

        /// <summary>
        /// Returns true only when other is not null and all 27 properties match under AreEqual. The
        /// two Color properties are compared first, and the &amp;&amp; chain stops at the first
        /// mismatch.
        /// </summary>
        public bool Equals(ThreeD other)
        {
            return other.IsNotNull() &&

                   ContourColor.AreEqual(other.ContourColor) &&
                   ExtrusionColor.AreEqual(other.ExtrusionColor) &&

                   BevelBottomDepth.AreEqual(other.BevelBottomDepth) &&
                   BevelBottomInset.AreEqual(other.BevelBottomInset) &&
                   BevelBottomType.AreEqual(other.BevelBottomType) &&

                   BevelTopDepth.AreEqual(other.BevelTopDepth) &&
                   BevelTopInset.AreEqual(other.BevelTopInset) &&
                   BevelTopType.AreEqual(other.BevelTopType) &&

                   ContourWidth.AreEqual(other.ContourWidth) &&
                   Depth.AreEqual(other.Depth) &&

                   ExtrusionColorType.AreEqual(other.ExtrusionColorType) &&

                   FieldOfView.AreEqual(other.FieldOfView) &&
                   LightAngle.AreEqual(other.LightAngle) &&

                   Perspective.AreEqual(other.Perspective) &&

                   PresetCamera.AreEqual(other.PresetCamera) &&
                   PresetExtrusionDirection.AreEqual(other.PresetExtrusionDirection) &&

                   PresetLighting.AreEqual(other.PresetLighting) &&
                   PresetLightingDirection.AreEqual(other.PresetLightingDirection) &&
                   PresetLightingSoftness.AreEqual(other.PresetLightingSoftness) &&

                   PresetMaterial.AreEqual(other.PresetMaterial) &&
                   PresetThreeDFormat.AreEqual(other.PresetThreeDFormat) &&
                   ProjectText.AreEqual(other.ProjectText) &&

                   RotationX.AreEqual(other.RotationX) &&
                   RotationY.AreEqual(other.RotationY) &&
                   RotationZ.AreEqual(other.RotationZ) &&

                   Visible.AreEqual(other.Visible) &&
                   Z.AreEqual(other.Z);
        }

        /// <summary>
        /// XORs the hash of every captured value. SafeGetHashCode is used for the Color properties,
        /// which may be null.
        /// </summary>
        public override int GetHashCode()
        {
            return
                ContourColor.SafeGetHashCode() ^
                ExtrusionColor.SafeGetHashCode() ^

                BevelBottomDepth.GetHashCode() ^
                BevelBottomInset.GetHashCode() ^
                BevelBottomType.GetHashCode() ^

                BevelTopDepth.GetHashCode() ^
                BevelTopInset.GetHashCode() ^
                BevelTopType.GetHashCode() ^

                ContourColor.SafeGetHashCode() ^
                ContourWidth.GetHashCode() ^
                Depth.GetHashCode() ^

                ExtrusionColorType.GetHashCode() ^

                FieldOfView.GetHashCode() ^
                LightAngle.GetHashCode() ^

                Perspective.GetHashCode() ^

                PresetCamera.GetHashCode() ^
                PresetExtrusionDirection.GetHashCode() ^

                PresetLighting.GetHashCode() ^
                PresetLightingDirection.GetHashCode() ^
                PresetLightingSoftness.GetHashCode() ^

                PresetMaterial.GetHashCode() ^
                PresetThreeDFormat.GetHashCode() ^
                ProjectText.GetHashCode() ^

                RotationX.GetHashCode() ^
                RotationY.GetHashCode() ^
                RotationZ.GetHashCode() ^

                Visible.GetHashCode() ^
                Z.GetHashCode();
        }

        #region Private

        /// <summary>
        /// Accepts only the open interval (-1e7, 1e7). For example, 359.9f passes, while exactly
        /// 1e7f and NaN fail, because every comparison with NaN is false.
        /// </summary>
        static bool IsOrdinary(float sample)
        {
            return sample > -1e7 && sample < 1e7;
        }

        #endregion

        #region Backing field

        /// <summary>
        /// Backing fields for the properties above. They are written only through those properties.
        /// </summary>
        private float _bevelBottomDepth;

        private float _bevelBottomInset;

        private MsoBevelType _bevelBottomType;

        private float _bevelTopDepth;

        private float _bevelTopInset;

        private MsoBevelType _bevelTopType;

        /// <summary>
        /// Null until assigned, either by the ThreeDFormat constructor or through the ContourColor
        /// setter.
        /// </summary>
        private Color _contourColor;

        private float _contourWidth;

        private float _depth;

        private Color _extrusionColor;

        private MsoExtrusionColorType _extrusionColorType;

        private float _fieldOfView;

        private float _lightAngle;

        private bool _perspective;

        private MsoPresetCamera _presetCamera;

        private MsoPresetExtrusionDirection _presetExtrusionDirection;

        private MsoLightRigType _presetLighting;

        private MsoPresetLightingDirection _presetLightingDirection;

        private MsoPresetLightingSoftness _presetLightingSoftness;

        private MsoPresetMaterial _presetMaterial;

        private MsoPresetThreeDFormat _presetThreeDFormat;

        private bool _projectText;

        private float _rotationX;

        private float _rotationY;

        private float _rotationZ;

        private bool _visible;

        private float _z;

        #endregion
    }
}
