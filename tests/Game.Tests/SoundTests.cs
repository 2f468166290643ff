/*
 * Checks sound by looking for [audio] lines in the text GameSession.Run returns: the sound switch
 * must silence screen changes, stay off across a restart and bring them back when turned on again,
 * and shooting must be silent while paused.
 */
using Common.Managers;
using Gameplay.Player;
using Xunit;

namespace Game.Tests
{
    public class SoundTests
    {
        [Fact]
        public void TheSoundSwitchSilencesEverythingAndIsKept()
        {
            using (var game = new GameSession().AtTitle())
            {
                game.Run("click soundOnOffButton");
                Assert.DoesNotContain("[audio]", game.Run("click startButton\nclick returnButton"));
                game.Restart();
                Assert.DoesNotContain("[audio]", game.Run("wait 1\nclick startButton"));
                game.Run("click soundOnOffButton");
                Assert.Contains("[audio] WINDOW_SLIDE_IN", game.Run("click returnButton\nclick startButton"));
            }
        }

        [Fact]
        public void TheWeaponIsSilentWhilePaused()
        {
            using (var game = new GameSession().PlayLevel(2))
            {
                var shooting = Manager.Get<ShootingManager>();
                game.Run("click pauseButton");
                // Run also takes a delegate, so the shoot sound is played directly and the
                // returned text is what that call produced.
                Assert.Equal("", game.Run(shooting.PlayShootSound));
                game.Run("click returnButton");
                Assert.Contains("[audio] WEAPON_SHOOT_SNIPER", game.Run(shooting.PlayShootSound));
            }
        }
    }
}
