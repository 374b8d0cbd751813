/*
 * Parses a flag requirement from tag text and tests it against a Level. For a game flag, the
 * constructor reads the saved player flag once and caches it. checkRequirement then passes if that
 * flag was set at construction or if the level reports the game flag set now.
 */
using System;
using Microsoft.Xna.Framework;

namespace MoneyRunner
{
    public class Requirement
    {
        public RequirementType type { get; private set; }
        public string flagId { get; private set; }
        private bool isGameFlag;

        public Requirement(string parameters) {
            type = (RequirementType)Enum.Parse(typeof(RequirementType), getValueOfParameter("RequirementType", parameters));
            flagId = getValueOfParameter("FlagId", parameters);
            if (type == RequirementType.gameFlag) {
                isGameFlag = Game1.gameData.playerData.checkFlag(flagId);
            }
        }

        public bool checkRequirement(Level level) {
            switch (type) {
                case RequirementType.levelFlag: {
                        return level.checkFlag(flagId);
                    }
                case RequirementType.gameFlag: {
                        return isGameFlag || level.checkGameFlag(flagId);
                    }
                // Any type value outside the two named cases counts as unmet.
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Uses the same tag extraction as Event.getValueOfParameter, and a missing tag throws.
        /// </summary>
        public static string getValueOfParameter(string Parameter, string text) {
            string[] template = text.Split(new string[] { "<" + Parameter + ">" }, StringSplitOptions.None);
            string[] split = template[1].Split(new string[] { "</" + Parameter + ">" }, StringSplitOptions.None);
            return split[0];
        }
    }
}
