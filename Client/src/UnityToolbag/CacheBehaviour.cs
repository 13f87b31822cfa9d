/*
 * Abstract MonoBehaviour base that hides Unity's built-in component shortcut properties with
 * lazily cached versions. Each getter returns its private field when it holds a live component.
 * Otherwise it calls GetComponent on this GameObject and stores the result. The fields are
 * NonSerialized and hidden in the Inspector, so each cache starts empty after load and is never
 * saved with the object.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

namespace UnityToolbag
{
    using Object = UnityEngine.Object;

    public abstract class CacheBehaviour : MonoBehaviour
    {
        [NonSerialized, HideInInspector]
        private Animation _animation;
        /// <summary>
        /// The new modifier hides the inherited member only. Code that reaches this object through
        /// a Component or MonoBehaviour reference still gets Unity's own property.
        /// </summary>
        public new Animation animation // implicit null
        {
            get
            {
                // UnityEngine.Object's implicit bool conversion is false both for null and for a
                // destroyed component, so a removed component triggers a fresh lookup. If the
                // GameObject has no such component, the field stays null and every access repeats
                // GetComponent.
                if (_animation) return _animation;
                return _animation = GetComponent<Animation>();
            }
        }

        [NonSerialized, HideInInspector]
        private AudioSource _audio;
        public new AudioSource audio // implicit null
        {
            get
            {
                if (_audio) return _audio;
                return _audio = GetComponent<AudioSource>();
            }
        }

        [NonSerialized, HideInInspector]
        private Camera _camera;
        public new Camera camera // implicit null
        {
            get
            {
                if (_camera) return _camera;
                return _camera = GetComponent<Camera>();
            }
        }

        [NonSerialized, HideInInspector]
        private Collider _collider;
        public new Collider collider // implicit null
        {
            get
            {
                if (_collider) return _collider;
                // GetComponent<Collider> matches any 3D collider subtype and returns the first one
                // found.
                return _collider = GetComponent<Collider>();
            }
        }

        [NonSerialized, HideInInspector]
        private Collider2D _collider2D;
        public new Collider2D collider2D // implicit null
        {
            get
            {
                if (_collider2D) return _collider2D;
                // Collider2D is a separate hierarchy from Collider, so the two caches never hold
                // the same component.
                return _collider2D = GetComponent<Collider2D>();
            }
        }

        [NonSerialized, HideInInspector]
        private ConstantForce _constantForce;
        public new ConstantForce constantForce // implicit null
        {
            get
            {
                if (_constantForce) return _constantForce;
                return _constantForce = GetComponent<ConstantForce>();
            }
        }

        [NonSerialized, HideInInspector]
        private GUIText _guiText;
        public new GUIText guiText // implicit null
        {
            get
            {
                if (_guiText) return _guiText;
                // Same lazy pattern: a cached hit skips GetComponent, and a miss or destroyed
                // component looks it up again.
                return _guiText = GetComponent<GUIText>();
            }
        }

        [NonSerialized, HideInInspector]
        private GUITexture _guiTexture;
        public new GUITexture guiTexture // implicit null
        {
            get
            {
                if (_guiTexture) return _guiTexture;
                return _guiTexture = GetComponent<GUITexture>();
            }
        }

        [NonSerialized, HideInInspector]
        private HingeJoint _hingeJoint;
        public new HingeJoint hingeJoint // implicit null
        {
            get
            {
                if (_hingeJoint) return _hingeJoint;
                return _hingeJoint = GetComponent<HingeJoint>();
            }
        }

        [NonSerialized, HideInInspector]
        private Light _light;
        public new Light light // implicit null
        {
            get
            {
                if (_light) return _light;
                return _light = GetComponent<Light>();
            }
        }

        [NonSerialized, HideInInspector]
        private NetworkView _networkView;
        public new NetworkView networkView // implicit null
        {
            get
            {
                if (_networkView) return _networkView;
                return _networkView = GetComponent<NetworkView>();
            }
        }

        [NonSerialized, HideInInspector]
        private ParticleEmitter _particleEmitter;
        public new ParticleEmitter particleEmitter // implicit null
        {
            get
            {
                if (_particleEmitter) return _particleEmitter;
                // Same lazy lookup as the other getters, keyed to the ParticleEmitter type rather
                // than ParticleSystem below.
                return _particleEmitter = GetComponent<ParticleEmitter>();
            }
        }

        [NonSerialized, HideInInspector]
        private ParticleSystem _particleSystem;
        public new ParticleSystem particleSystem // implicit null
        {
            get
            {
                if (_particleSystem) return _particleSystem;
                return _particleSystem = GetComponent<ParticleSystem>();
            }
        }

        [NonSerialized, HideInInspector]
        private Renderer _renderer;
        public new Renderer renderer // implicit null
        {
            get
            {
                if (_renderer) return _renderer;
                // Renderer matches any renderer subtype, such as a mesh or sprite renderer, and
                // the first one found is cached.
                return _renderer = GetComponent<Renderer>();
            }
        }

        [NonSerialized, HideInInspector]
        private Rigidbody _rigidbody;
        public new Rigidbody rigidbody // implicit null
        {
            get
            {
                if (_rigidbody) return _rigidbody;
                return _rigidbody = GetComponent<Rigidbody>();
            }
        }

        [NonSerialized, HideInInspector]
        private Rigidbody2D _rigidbody2D;
        public new Rigidbody2D rigidbody2D // implicit null
        {
            get
            {
                if (_rigidbody2D) return _rigidbody2D;
                // Rigidbody2D is cached apart from Rigidbody above, so an object with only 2D
                // physics returns null from rigidbody and vice versa.
                return _rigidbody2D = GetComponent<Rigidbody2D>();
            }
        }
    }
}
