// Stand-in for Zenject (outside code): a small container that makes what is bound when it is resolved.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
	public class InjectAttribute : Attribute
	{
	}

	public interface IInitializable
	{
		void Initialize();
	}

	public interface IFactory<TParam1, TParam2, TValue>
	{
	}

	public abstract class MonoInstaller : MonoBehaviour
	{
		public DiContainer Container;

		public abstract void InstallBindings();
	}

	public class DiContainer
	{
		private readonly List<Binder> bindings = new();

		public Binder Bind<T>() => Add(new[] { typeof(T) }, typeof(T));

		public Binder BindInterfacesTo<T>() => Add(typeof(T).GetInterfaces(), typeof(T));

		public Binder BindIFactory<P1, P2, T>() => Bind<IFactory<P1, P2, T>>();

		private Binder Add(Type[] contracts, Type concrete)
		{
			var binder = new Binder(this, contracts, concrete);
			bindings.Add(binder);
			return binder;
		}

		public T Resolve<T>() => (T)Resolve(typeof(T));

		/// <summary>
		/// Throws InvalidOperationException from First when nothing matches and takes the earliest
		/// of several matches; Zenject throws ZenjectException in both cases.
		/// </summary>
		internal object Resolve(Type contract) => bindings.First(b => b.contracts.Contains(contract)).Instance();

		public List<T> ResolveAll<T>() => bindings.Where(b => b.contracts.Contains(typeof(T))).Select(b => (T)b.Instance()).ToList();
	}

	public class Binder(DiContainer container, Type[] contracts, Type concrete)
	{
		internal readonly Type[] contracts = contracts;
		/// <summary>
		/// Instances are made without injection, whereas Zenject fills members marked [Inject].
		/// </summary>
		private Func<object> make = () => Activator.CreateInstance(concrete);
		private bool single;
		private string gameObjectName, transformGroup;
		private object instance;

		private Binder With(Action set)
		{
			set();
			return this;
		}

		public Binder To<T>() => With(() => concrete = typeof(T));

		public Binder FromFactory<T>() => To<T>();

		public Binder FromResolve() => With(() => make = () => container.Resolve(concrete));

		public Binder FromNewComponentOnNewGameObject() => With(() => make = NewComponentOnNewGameObject);

		public Binder WithGameObjectName(string name) => With(() => gameObjectName = name);

		public Binder UnderTransformGroup(string name) => With(() => transformGroup = name);

		public Binder AsSingle() => With(() => single = true);

		private object NewComponentOnNewGameObject()
		{
			var gameObject = new GameObject(gameObjectName ?? concrete.Name);
			if (transformGroup != null)
			{
				gameObject.transform.parent = (GameObject.Find(transformGroup) ?? new GameObject(transformGroup)).transform;
			}
			return gameObject.AddComponent(concrete);
		}

		internal object Instance() => single ? instance ??= make() : make();
	}
}
