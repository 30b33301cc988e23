/*
 * Runs every value of the required UIInput through a ProfanityFilter by registering as the input's
 * post-processor. The filter is built once in Awake, with the serialized flag passed to its
 * constructor.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class ProfanityInputFilter : MonoBehaviour
{
        [SerializeField] private bool loadFilterFromResources;

        private ProfanityFilter filter;
        private UIInput input;

        private void Awake()
        {
                input = GetComponent<UIInput>();
                filter = new ProfanityFilter(loadFilterFromResources);
                input.postProcessor += ProcessInput;
        }

        /// <summary>
        /// The parameter is the text being processed and hides the input field of the same name.
        /// </summary>
        private string ProcessInput(string input)
        {
                return filter.FilterInput(input);
        }
}
