/*
 * Generic read-only wrapper that exposes one localized value of type T.
 */
namespace GameLocalizer {
	public interface LocalizedItem<T>{
		T Value {get;} 
	}
	
}
