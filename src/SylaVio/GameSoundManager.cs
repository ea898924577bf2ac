/*
 * Plays music, effects and voice lines through EazyTools SoundManager and keeps the latest audio
 * handle in each control, so it can be resumed, paused, stopped or checked. Effects are found in
 * AudioControls by the numeric value of SoundAssetType, so the array order must follow the enum.
 * Update keeps game music going by replaying the current state's clip when it stops or nears its
 * end. The global volume switches turn effects and music fully on or off.
 */
using UnityEngine;
using EazyTools.SoundManager;
using System;


namespace SylaVio
{
    public class GameSoundManager:MonoBehaviour
    {

        /// <summary>
        /// The values are indices into AudioControls; Palich1 to Palich3 must stay consecutive for
        /// PlaySoundFxRandom.
        /// </summary>
        public enum SoundAssetType
        {
           StartMusic = 0,
           CountDown = 1,
           Collected = 2,
           ButtonClick = 3,
           BreakObject = 4,
           SlideIn = 5,
           StartReplic = 6,
           Crow_Sing = 7,
           Crow_Drop = 8,
           Mouse_Jump = 9,
           Palich1 = 10,
           Palich2 = 11,
           Palich3 = 12,

        }

        public SampleBaseControls musicAudioControl;

        public AudioControls[] AudioControls;

        public AudioControls[] GameReplicsAudioControls;

        public AudioControls[] GameOverReplicsAudioControls;

        /// <summary>
        /// Index of the last line played, shared by both replic arrays, so that a line does not
        /// repeat at once.
        /// </summary>
        private int previousReplicIndex = -1;
        

        /// <summary>
        /// Does nothing until PlayMusic sets a handle, or once isEnd reports the end. Otherwise it
        /// restarts the current state's clip when playback stops or passes 99.3% of the clip, about
        /// 59.6 s into a 60 s clip.
        /// </summary>
        void Update(){

            if(this.musicAudioControl.audio == null) { return; }
            if(this.musicAudioControl.isEnd()){
                return;
            }

            float elapsedPart = 0f;
            if(this.musicAudioControl.audio.audioSource != null){
                elapsedPart = this.musicAudioControl.audio.audioSource.time/
                    this.musicAudioControl.audio.audioSource.clip.length;
            }
            if(!this.musicAudioControl.audio.playing || 
                (this.musicAudioControl.audio.playing && elapsedPart >= 0.993f)
                )
            {

                var currentStateClip = this.musicAudioControl.GetCurrentStateAudioClip();

                var id = SoundManager.PlayMusic(currentStateClip, 1f, false, true, 0f, 0f, 0f, true);
                this.musicAudioControl.audio = SoundManager.GetAudio(id);
            }
        }

        public void PlayMusic(){

            if(this.musicAudioControl.audio != null && this.musicAudioControl.audio.paused){
                this.musicAudioControl.audio.Resume();
                return;
            }

            var audioClip = this.musicAudioControl.GetStartAudioClip();
            var id = SoundManager.PlayMusic(audioClip, 1f, false, true, 0f, 0f, 0f, false);
            this.musicAudioControl.audio = SoundManager.GetAudio(id);

        }

        /// <summary>
        /// Needs a handle from an earlier PlayMusic. It stops the loop, plays the stop clip once
        /// and keeps that clip's handle as the music audio.
        /// </summary>
        public void EndMusic(){

            if(this.musicAudioControl.audio.playing){
                this.musicAudioControl.audio.Stop();
            }
           
            var audioClip = this.musicAudioControl.GetStopAudioClip();
            var id = SoundManager.PlayMusic(audioClip, 1f, false, false, 0f, 0f, -1f, false);
            this.musicAudioControl.audio = SoundManager.GetAudio(id);
        }

        /// <summary>
        /// Resumes the start music if it is paused instead of starting a second copy.
        /// </summary>
        public void PlayStartMusic(){
                 
            int index = (int) SoundAssetType.StartMusic;
            var control = this.AudioControls[index];
            if(control.audio != null && control.audio.paused){
                control.audio.Resume();
                return;
            }
            var id = SoundManager.PlayMusic(control.audioclip, 1f, true, true, 1f, 2f);
            this.AudioControls[index].audio = SoundManager.GetAudio(id);
            
        }

        public void PlayRandomReplics(){
            
            PlayReplic(this.GameReplicsAudioControls);

        }


        public void PlayGameOverRandomReplic(){
            PlayReplic(this.GameOverReplicsAudioControls);
        }

        /// <summary>
        /// Does nothing for an empty array, or while any line in it is still playing, so lines from
        /// one array never overlap.
        /// </summary>
        private void PlayReplic(AudioControls[] controls){
            if(controls.Length == 0) { return; }
            foreach(AudioControls audioControl in controls) {
                if(audioControl.audio == null) { continue; }
                if(audioControl.audio.playing){
                    return;
                }
            }


            // Draws a random index and steps to the next one if it equals the last pick; with 3
            // lines and a last pick of 1, a draw of 1 becomes 2.
            int index = UnityEngine.Random.Range(0, int.MaxValue) % controls.Length;
            if(index == this.previousReplicIndex) {
                index = (index + 1) % controls.Length;
            }
            this.previousReplicIndex = index;

            var control = controls[index];
            var id = SoundManager.PlaySound(control.audioclip, 1f);
            controls[index].audio = SoundManager.GetAudio(id);
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, hence the +1, so Palich1 to Palich3 gives
        /// 10, 11 or 12.
        /// </summary>
        public void PlaySoundFxRandom (SoundAssetType fromType, SoundAssetType toType){
            
            int index = UnityEngine.Random.Range((int) fromType, (int) toType + 1);
            PlaySoundFx(index);
            
        }

        public void PlaySoundFx(SoundAssetType soundType){
           int index = (int) soundType;
           PlaySoundFx(index);
        }

        /// <summary>
        /// The index must lie within AudioControls; each play replaces the stored handle, so Pause
        /// and Stop reach only the latest play of that sound.
        /// </summary>
        public void PlaySoundFx(int index){

            var control = this.AudioControls[index];
            var id = SoundManager.PlaySound(control.audioclip, 1f);
            this.AudioControls[index].audio = SoundManager.GetAudio(id);
        }

        public void PlayUISound(SoundAssetType soundType){
            
            int index = (int) soundType;
            var control = this.AudioControls[index];
            var id = SoundManager.PlayUISound(control.audioclip);
            this.AudioControls[index].audio = SoundManager.GetAudio(id);
        }

        public void PlayButtonClick(){
           PlaySoundFx(SoundAssetType.ButtonClick);
        }

        public void Pause(SoundAssetType soundType){
            int index = (int) soundType;
            var control = this.AudioControls[index];
            if(control.audio != null && !control.audio.paused){
            control.audio.Pause();
        }
        }

        public void PauseMusic(){
            SoundManager.PauseAllMusic();
        }


        public void Stop(SoundAssetType soundType){
            int index = (int) soundType;
            var control = this.AudioControls[index];
            if(control.audio != null && (control.audio.playing || control.audio.paused)){
            control.audio.Stop();
        }
        }

        public void StopAll(){
            SoundManager.StopAll();
        }

        public void StopMusic(float fadeOutSec){
            SoundManager.StopAllMusic(fadeOutSec);
        }

        /// <summary>
        /// Only exactly full volume counts as enabled.
        /// </summary>
        public bool isSFXEnabled(){
            return SoundManager.globalSoundsVolume == 1f;
        }

        public void EnableSFX(){
            SoundManager.globalSoundsVolume = 1f;
            SoundManager.globalUISoundsVolume = 1f;
        }

        public void DisableSFX(){
            SoundManager.globalSoundsVolume = 0f;
            SoundManager.globalUISoundsVolume = 0f;
        }

        public bool isMusicEnabled(){
            return SoundManager.globalMusicVolume == 1f;
        }

        public void EnableMusic(){
            SoundManager.globalMusicVolume = 1f;
        }

        public void DisableMusic(){
            SoundManager.globalMusicVolume = 0f;
        }


        
    }
}
