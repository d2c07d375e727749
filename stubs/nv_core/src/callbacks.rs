// Foreign (C#) callback interfaces: vtables registered once by C#, handles wrapped so that dropping
// the last Rust reference calls `uniffi_free`, and thin wrappers that invoke each method.
// Never invoke these while holding the service lock: C# may call back into the core.

use crate::ffi::{arg_bool, arg_opt_str, arg_str, obj_in, obj_out, ret, ret_str, RustBuffer, RustCallStatus};
use std::collections::BTreeSet;
use std::ffi::c_void;
use std::ptr::null_mut;
use std::sync::atomic::{AtomicPtr, Ordering::SeqCst};
use std::sync::{Arc, Mutex};

type St = *mut RustCallStatus;
type Out = *mut c_void;

/// Defines the vtable struct (fields in slot order, then uniffi_free), its init export, and the
/// handle wrapper `$Ref` (`$Ref::new(handle)`, freed on drop).
macro_rules! foreign {
    ($Ref:ident, $VT:ident, $init:ident { $($f:ident: $t:ty),* $(,)? }) => {
        #[repr(C)]
        pub struct $VT { $(pub $f: $t,)* pub uniffi_free: extern "C" fn(u64) }
        impl $VT {
            fn slot() -> &'static AtomicPtr<$VT> {
                static SLOT: AtomicPtr<$VT> = AtomicPtr::new(null_mut());
                &SLOT
            }
        }
        #[no_mangle]
        pub extern "C" fn $init(vtable: *const $VT) {
            $VT::slot().store(vtable as *mut $VT, SeqCst);
        }
        /// A C# object, by the handle C# gave it; owned by Rust (freed in C# when dropped).
        pub struct $Ref { pub handle: u64 }
        impl $Ref {
            pub fn new(handle: u64) -> Self { $Ref { handle } }
            fn vt(&self) -> &'static $VT {
                let p = $VT::slot().load(SeqCst);
                assert!(!p.is_null(), concat!(stringify!($init), " was never called"));
                unsafe { &*p }
            }
        }
        impl Drop for $Ref {
            fn drop(&mut self) {
                let p = $VT::slot().load(SeqCst);
                if !p.is_null() { unsafe { ((*p).uniffi_free)(self.handle) } }
            }
        }
    };
}

/// Runs one callback with a fresh status; false (after logging) when C# reported an error.
/// The status' error buffer is Rust's and is freed here.
fn invoke(what: &str, f: impl FnOnce(St)) -> bool {
    let mut st = RustCallStatus::default();
    f(&mut st);
    if st.code != 0 {
        let msg = std::mem::take(&mut st.error_buf).into_vec();
        eprintln!("nv_core: callback {what} failed ({}): {}", st.code, String::from_utf8_lossy(&msg));
    }
    st.code == 0
}

fn raw(s: &str) -> RustBuffer {
    ret_str(s)
}

type BufFn = extern "C" fn(u64, RustBuffer, Out, St);

foreign!(LivePageListenerRef, LivePageListenerVTable, uniffi_nv_core_fn_init_callback_vtable_livepagelistener {
    on_status: BufFn, on_change: BufFn,
});
foreign!(PageListenerRef, PageListenerVTable, uniffi_nv_core_fn_init_callback_vtable_pagelistener {
    on_status: BufFn, on_change: BufFn,
});
foreign!(SyncListenerRef, SyncListenerVTable, uniffi_nv_core_fn_init_callback_vtable_synclistener {
    on_ids_remapped: BufFn,
    on_offline_changed: extern "C" fn(u64, i8, Out, St),
});
foreign!(TokenListenerRef, TokenListenerVTable, uniffi_nv_core_fn_init_callback_vtable_tokenlistener {
    on_token_rotated: BufFn,
});
foreign!(TaskCallbacksRef, TaskCallbacksVTable, uniffi_nv_core_fn_init_callback_vtable_taskcallbacks {
    new_id: extern "C" fn(u64, *mut RustBuffer, St),
    create: extern "C" fn(u64, RustBuffer, RustBuffer, i8, Out, St),
    delete: extern "C" fn(u64, RustBuffer, Out, St),
    restore: extern "C" fn(u64, RustBuffer, *mut i8, St),
    title: extern "C" fn(u64, RustBuffer, *mut RustBuffer, St),
    set_title: extern "C" fn(u64, RustBuffer, RustBuffer, Out, St),
});

macro_rules! page_listener_methods {
    ($Ref:ident) => {
        impl $Ref {
            /// `status`: a serialized LiveStatus.
            pub fn on_status(&self, status: Vec<u8>) {
                invoke("on_status", |st| (self.vt().on_status)(self.handle, RustBuffer::from_vec(status), null_mut(), st));
            }
            /// `page`: a serialized PageInfo.
            pub fn on_change(&self, page: Vec<u8>) {
                invoke("on_change", |st| (self.vt().on_change)(self.handle, RustBuffer::from_vec(page), null_mut(), st));
            }
        }
    };
}
page_listener_methods!(LivePageListenerRef);
page_listener_methods!(PageListenerRef);

impl SyncListenerRef {
    /// `remaps`: a serialized Vec<IdRemap>.
    pub fn on_ids_remapped(&self, remaps: Vec<u8>) {
        invoke("on_ids_remapped", |st| (self.vt().on_ids_remapped)(self.handle, RustBuffer::from_vec(remaps), null_mut(), st));
    }
    pub fn on_offline_changed(&self, offline: bool) {
        invoke("on_offline_changed", |st| (self.vt().on_offline_changed)(self.handle, offline as i8, null_mut(), st));
    }
}

impl TokenListenerRef {
    pub fn on_token_rotated(&self, token: &str) {
        invoke("on_token_rotated", |st| (self.vt().on_token_rotated)(self.handle, raw(token), null_mut(), st));
    }
}

// ---- TaskCallbacks: implemented by C# (TaskCallbacksRef) or by Rust (later modules) ----

/// The editor's task hooks. A failing C# callback yields None / false.
pub trait TaskCallbacks: Send + Sync {
    fn new_id(&self) -> Option<String>;
    fn create(&self, id: &str, title: &str, done: bool);
    fn delete(&self, id: &str);
    fn restore(&self, id: &str) -> bool;
    fn title(&self, id: &str) -> Option<String>;
    fn set_title(&self, id: &str, title: &str);
}

impl TaskCallbacks for TaskCallbacksRef {
    fn new_id(&self) -> Option<String> {
        let mut out = RustBuffer::default();
        let ok = invoke("new_id", |st| (self.vt().new_id)(self.handle, &mut out, st));
        if ok { arg_opt_str(out) } else { None }
    }
    fn create(&self, id: &str, title: &str, done: bool) {
        invoke("create", |st| (self.vt().create)(self.handle, raw(id), raw(title), done as i8, null_mut(), st));
    }
    fn delete(&self, id: &str) {
        invoke("delete", |st| (self.vt().delete)(self.handle, raw(id), null_mut(), st));
    }
    fn restore(&self, id: &str) -> bool {
        let mut out = 0i8;
        invoke("restore", |st| (self.vt().restore)(self.handle, raw(id), &mut out, st)) && out != 0
    }
    fn title(&self, id: &str) -> Option<String> {
        let mut out = RustBuffer::default();
        let ok = invoke("title", |st| (self.vt().title)(self.handle, raw(id), &mut out, st));
        if ok { arg_opt_str(out) } else { None }
    }
    fn set_title(&self, id: &str, title: &str) {
        invoke("set_title", |st| (self.vt().set_title)(self.handle, raw(id), raw(title), null_mut(), st));
    }
}

/// Rust-backed TaskCallbacks cross as the handle of an Arc<Arc<dyn TaskCallbacks>>; these handles
/// are remembered so that a handle coming back from C# can be told apart from a C# one.
pub type TaskCallbacksObj = Arc<dyn TaskCallbacks>;
static RUST_TASK_CALLBACKS: Mutex<BTreeSet<u64>> = Mutex::new(BTreeSet::new());

/// Hands a Rust TaskCallbacks to C# (e.g. Core.page_tasks).
pub fn task_callbacks_out(cb: TaskCallbacksObj) -> u64 {
    let h = obj_out(Arc::new(cb));
    crate::store::lock(&RUST_TASK_CALLBACKS).insert(h);
    h
}

/// Takes a TaskCallbacks argument: one of ours (consuming the handle) or a C# object.
pub fn task_callbacks_in(h: u64) -> TaskCallbacksObj {
    let mut ours = crate::store::lock(&RUST_TASK_CALLBACKS);
    if !ours.contains(&h) {
        return Arc::new(TaskCallbacksRef::new(h));
    }
    let outer = obj_in::<TaskCallbacksObj>(h);
    if Arc::strong_count(&outer) == 1 {
        ours.remove(&h);
    }
    TaskCallbacksObj::clone(&outer)
}

#[no_mangle]
pub extern "C" fn uniffi_nv_core_fn_clone_taskcallbacks(h: u64, st: &mut RustCallStatus) -> u64 {
    crate::ffi::call_ok(st, || crate::ffi::obj_clone::<TaskCallbacksObj>(h))
}
#[no_mangle]
pub extern "C" fn uniffi_nv_core_fn_free_taskcallbacks(h: u64, st: &mut RustCallStatus) {
    crate::ffi::call_ok(st, || drop(task_callbacks_in(h)))
}

export!(fn uniffi_nv_core_fn_method_taskcallbacks_new_id(cb: &TaskCallbacksObj) -> RustBuffer {
    Ok(ret(&cb.new_id()))
});
export!(fn uniffi_nv_core_fn_method_taskcallbacks_create(cb: &TaskCallbacksObj, id: RustBuffer, title: RustBuffer, done: i8) -> () {
    cb.create(&arg_str(id), &arg_str(title), arg_bool(done));
    Ok(())
});
export!(fn uniffi_nv_core_fn_method_taskcallbacks_delete(cb: &TaskCallbacksObj, id: RustBuffer) -> () {
    cb.delete(&arg_str(id));
    Ok(())
});
export!(fn uniffi_nv_core_fn_method_taskcallbacks_restore(cb: &TaskCallbacksObj, id: RustBuffer) -> i8 {
    Ok(cb.restore(&arg_str(id)) as i8)
});
export!(fn uniffi_nv_core_fn_method_taskcallbacks_title(cb: &TaskCallbacksObj, id: RustBuffer) -> RustBuffer {
    Ok(ret(&cb.title(&arg_str(id))))
});
export!(fn uniffi_nv_core_fn_method_taskcallbacks_set_title(cb: &TaskCallbacksObj, id: RustBuffer, title: RustBuffer) -> () {
    cb.set_title(&arg_str(id), &arg_str(title));
    Ok(())
});
